/*
 * This item only holds a model reference and has no behaviour of its own.
 */
using UnityEngine;

public class ItemShakeable : BaseItem
{
	public GameObject model;
}
