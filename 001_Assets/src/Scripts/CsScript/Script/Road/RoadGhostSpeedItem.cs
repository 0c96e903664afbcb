/*
 * Serializable wrapper around an array of RoadGhostSpeedVO entries.
 */
using System;
using UnityEngine;

[Serializable]
public class RoadGhostSpeedItem
{
    public RoadGhostSpeedVO[] ghostSpeedItem;
}
