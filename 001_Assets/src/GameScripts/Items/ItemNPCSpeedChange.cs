/*
 * Changes ghost speeds on a chosen round: in Ghost mode a listed ghost that touches the item
 * changes its own speed, and in Player mode the player touching it changes every listed ghost's
 * speed. Ghost indices and speeds are parsed from semicolon lists in OnInit and paired by
 * position.
 */
using UnityEngine;

public class ItemNPCSpeedChange : BaseItem
{
	[DataSerializable]
	private int speedGroupInd = 0;
	
	[DataSerializable]
	private string ghostIndStr = "0";
	
	[DataSerializable]
	private string speedStr = "0";
	
	[DataSerializable]
	private ItemRoadHitType hitType = ItemRoadHitType.Ghost;
	
	[DataSerializable]
	private int round = 1;
	
	
	private int[] ghostIndArr;
	private string[] speedStrArr;
	
    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);
		dataSerializer.Serialize("speedGroupInd", ref speedGroupInd);
		dataSerializer.Serialize("ghostIndStr", ref ghostIndStr);
		dataSerializer.Serialize("speedStr", ref speedStr);
		dataSerializer.Serialize<ItemRoadHitType>("hitType", ref hitType);
		dataSerializer.Serialize("round", ref round);
    }
	
	protected override void OnInit()
	{
		base.OnInit();
		ghostIndArr = GetStrInd(ghostIndStr);
		speedStrArr = GetStrStr(speedStr);
	}
	
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		// Fires only when levelRoundCount + 1 equals round; e.g. round 2 needs levelRoundCount 1.
		if (avatar.flags.levelRoundCount + 1 != round)
			return ;
		
		if (hitType == ItemRoadHitType.Ghost)
		{
			if (avatar.IsGhost)
			{
				for(int i = 0;i<ghostIndArr.Length;i++)
				{
					GhostAvatar ga = (GhostAvatar)avatar;
					if (ghostIndArr[i] == ga.avatarInd)
					{
						// speedStrArr needs at least as many entries as ghostIndArr, since both
						// are read at index i.
						ga.SetRoadSpeed(speedGroupInd,speedStrArr[i],0);
						break;
					}
				}
			}
		}
		else if (hitType == ItemRoadHitType.Player)
		{
			if (avatar.IsPlayer)
			{
				SetGhostSpeed();
			}
		}
	}
	
	private void SetGhostSpeed()
	{
		for(int i = 0;i<ghostIndArr.Length;i++)
		{
			GhostManager.Instance.GetAvatar(ghostIndArr[i]).SetRoadSpeed(speedGroupInd,speedStrArr[i],0);
		}
	}
	
	private int[] GetStrInd(string str)
	{
		string[] obj = str.Split(';');
		int[] numArr = new int[obj.Length];
		for(int i = 0;i<obj.Length;i++)
		{
			// E.g. "0;2" gives [0, 2]; int.Parse throws on an empty or non-numeric entry.
			numArr[i] = int.Parse(obj[i]);
		}
		return numArr;
	}
	
	private string[] GetStrStr(string str)
	{
		string[] obj = str.Split(';');
		return obj;
	}
}
