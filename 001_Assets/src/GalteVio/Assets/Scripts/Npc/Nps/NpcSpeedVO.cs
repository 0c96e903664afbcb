/*
 * Serializable speed schedule data: durations paired with engine speed multipliers.
 */
using UnityEngine;

[System.Serializable]
public class NpcSpeedTimeVO
{
    public float time;
    public float multiplier;
}

[System.Serializable]
public class NpcSpeedVO
{
    public NpcSpeedTimeVO[] speedTimeData;
}
