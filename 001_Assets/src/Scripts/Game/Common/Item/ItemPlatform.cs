/*
 * On initialization, this item removes pitch and roll and keeps the heading. For example, Euler
 * angles (10,90,5) become (0,90,0).
 */
using UnityEngine;
public class ItemPlatform : BaseItem
{
	protected override void OnInit()
	{
		base.OnInit();
		Vector3 eulerAngles = transform.rotation.eulerAngles;
		if(eulerAngles.x != 0 || eulerAngles.z != 0)
		{
			eulerAngles.x = 0;
			eulerAngles.z = 0;
			transform.rotation = Quaternion.Euler(eulerAngles);
		}
	}
}
