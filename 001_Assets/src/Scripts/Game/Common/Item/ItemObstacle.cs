/*
 * Both overrides only call the base, so this behaves exactly like BaseItem.
 */
using UnityEngine;

public class ItemObstacle : BaseItem
{
	protected override void OnInit()
	{
		base.OnInit();
	}
	
	protected override void OnReset()
	{
		base.OnReset();
	}
}
