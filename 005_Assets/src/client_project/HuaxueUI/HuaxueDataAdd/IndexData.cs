/*
 * Controls two badges on a UI entry that are never shown together: a red point and a
 * fragment-count label. OpenTip and OpenFragment first hide both badges and then show their own.
 * CloseTip and CloseFragment each hide only one badge. OpenFragment collects fragment ids for the
 * given category from DataCenter, adds up UILocalData.GetNewFragment for each id, and shows the
 * total only when it is positive.
 */
using UnityEngine;
using System.Collections.Generic;

public class IndexData : MonoBehaviour 
{
	public int index;

	public GameObject redPointObj;
	public UILabel fragmentNum;
	public GameObject fragmentObj;

	void SetCurShow()
	{
		// Hides both badges so that whichever one is opened next is the only one visible.
		if(redPointObj.activeSelf)	redPointObj.SetActive(false);
		if(fragmentObj.activeSelf)	fragmentObj.SetActive(false);
	}


	void ShowRedPoint(bool _isActive)
	{
		redPointObj.SetActive(_isActive);
	}
	public void OpenTip()
	{
		SetCurShow();
		ShowRedPoint(true);
	}
	public void CloseTip()
	{
		ShowRedPoint(false);
	}





	void ShowFragmentObj(bool _isActive)
	{
		fragmentObj.SetActive(_isActive);
	}
	public void OpenFragment(int _type)
	{
		int num = 0;
		int[] fragments = GetTypeSum(_type);
		for (int i = 0; i < fragments.Length; i++) 
		{
			num += UILocalData.GetNewFragment(fragments[i]);
		}

		// When there are no new fragments, the method returns before touching any badge, so
		// whatever was showing stays as it was.
		if(num <= 0)
			return;

		fragmentNum.text = num.ToString();
		
		SetCurShow();
		ShowFragmentObj(true);
	}
	int[] GetTypeSum(int _type)
	{
		List<int> fragments = new List<int>();
		// Category 0 collects fragment ids from every role and 1 from every snowboard. Category 2
		// collects them from weapons after SequenceWeapon has collapsed their variants.
		switch (_type) 
		{
		case 0:
			for (int i = 0; i < DataCenter.dataRoleList.Count; i++) 
			{
				for (int a = 0 ; a < DataCenter.dataRoleList[i].GetFragments().Length; a++)
				{
					fragments.Add(DataCenter.dataRoleList[i].GetFragments()[a]);
				}
			}
			return fragments.ToArray();
		case 1:
			for (int i = 0; i < DataCenter.dataSnowboardList.Count; i++) 
			{
				for (int a = 0 ; a < DataCenter.dataSnowboardList[i].GetFragments().Length; a++)
				{
					fragments.Add(DataCenter.dataSnowboardList[i].GetFragments()[a]);
				}
			}
			return fragments.ToArray();
		case 2:
			List<DataWeaponVO> weapons = SequenceWeapon(DataCenter.dataWeaponList);
			for (int i = 0; i < weapons.Count; i++) 
			{
				for (int a = 0 ; a < weapons[i].GetFragments().Length; a++)
				{
					fragments.Add(weapons[i].GetFragments()[a]);
				}
			}
			return fragments.ToArray();
		default:
			return null;
		}
	}
	/// <summary>
	/// Collapses runs of adjacent weapons that share a weaponBase into one entry. A later entry
	/// replaces the kept one when its item count is positive and its classLevel is at least as
	/// high, and it takes over the kept entry's order. For example, [A base1 lvl1, B base1 lvl2
	/// owned, C base2] gives [B with A's order, C].
	/// </summary>
	List<DataWeaponVO> SequenceWeapon(List<DataWeaponVO> _weaponList)
	{
		if(_weaponList.Count <= 0)
			return new List<DataWeaponVO>();

		List<DataWeaponVO> weapons = new List<DataWeaponVO>();
		weapons.Add(_weaponList[0]);
		for (int i = 1; i < _weaponList.Count; i++) 
		{
			DataWeaponVO last = weapons[weapons.Count - 1];
			if(_weaponList[i].weaponBase == last.weaponBase)
			{
				if(DataItemCenter.GetItemCount(_weaponList[i].id) > 0 && _weaponList[i].classLevel >= last.classLevel)
				{
					int order = last.order;
					weapons.RemoveAt(weapons.Count - 1);
					weapons.Add(_weaponList[i]);
					weapons[weapons.Count - 1].order = order;
				}
			}
			else
			{
				weapons.Add(_weaponList[i]);
			}
		}
		return weapons;
	}
	public void CloseFragment()
	{
		ShowFragmentObj(false);
	}
}
