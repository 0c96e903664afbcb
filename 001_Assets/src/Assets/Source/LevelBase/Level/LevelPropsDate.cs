/*
 * Builds the item list for a level from the DataCenter drop tables. Each normal drop is rolled per
 * entry, with its count drawn from a range tied to the star rating, and VIP entries are appended
 * at the end. When isFront is false, the VIP reward picked by the count of item 803 is also
 * granted to the inventory and announced in an alert. The same curProps list is reused and
 * returned, so later calls change what earlier callers hold.
 */
using UnityEngine;
using System.Collections.Generic;
public class LevelPropsDate :MonoBehaviour
{
	public static LevelPropsDate instance;

	[HideInInspector]
	public  List<PropsDateVO> curProps = new List<PropsDateVO>();
	void Awake()
	{
		instance = this;

	}


	/// <summary>
	/// Gets the level props.
	/// </summary>
	/// <returns>The level props.</returns>
	/// <param name="_bacthNum">_bacth number.</param>
	/// <param name="isFront">If set to <c>true</c> is front.</param>
	/// <param name="isSecond">If set to <c>true</c> is second.</param>
	public List<PropsDateVO> GetLevelProps(int _bacthNum, bool isFront, bool isSecond=false)
	{
		Debug.Log ("PropsIn = " + _bacthNum + " ____ " + isFront +"____" + isSecond);
		// Batch numbers are 1-based; the drop table index is one lower.
		int bacth = _bacthNum - 1;
		int vip = DataItemCenter.GetItemCount(803);

		// A second pass removes the VIP entries appended earlier by cutting the list at the first
		// VIP entry, keeping the rolled normal drops.
		if (isSecond) {

			int needClean = 0;
			for (int i=0;i<curProps.Count;i++) {
				if(curProps[i].vip){
					needClean = i;
					break;
				}
			}
			while (curProps.Count > needClean) {
				curProps.RemoveAt (curProps.Count - 1);
			}

		}else{
			curProps.Clear ();
			for (int i=0;i<DataCenter.dataDropPropList[bacth].normal.Length;i++){
				// isFront keeps every drop. Otherwise each drop is kept by chance:
				// Random.Range(0,100) yields 0 to 99, so a percent of 30 passes 30 times in 100.
				if(isFront == true || Random.Range(0,100) < DataCenter.dataDropPropList[bacth].normal[i].percent){
					PropsDateVO temp = new PropsDateVO();
					temp.id = DataCenter.dataDropPropList[bacth].normal[i].itemId;
					if(isFront == true){
						// Upcoming levels use the three-star range, and finished ones use the
						// level's stored rating; a rating outside 1 to 3 gives a count of 0.
						temp.curCount = GetStarCurCount(DataCenter.dataDropPropList[bacth].normal[i],3);
					}else{
						temp.curCount = GetStarCurCount(DataCenter.dataDropPropList[bacth].normal[i],DataItemCenter.GetLevelStar(_bacthNum));
					}
					temp.spriteName = DataCenter.dataDropPropList[bacth].normal[i].spriteName;
					temp.atlasName = DataCenter.dataDropPropList[bacth].normal[i].atlasName;
					
					temp.vip = false;
					
					curProps.Add(temp);
				}
			}  
			
		}

		int vipNum = DataItemCenter.GetItemCount (803);
		Debug.LogError ("vip = ____" + vipNum);
		if (isFront == false) {
			switch (vip) {
				case 1:{
					string alertTip = "恭喜您获得黄金VIP奖励\n"+AddVipProp(DataCenter.dataDropPropList[bacth].vip1);
					PortMgr.portUI.ShowAlertTip(alertTip);
					break;
				}
				case 2:{
					string alertTip = "恭喜您获得白金VIP奖励\n" + AddVipProp(DataCenter.dataDropPropList[bacth].vip2);
					PortMgr.portUI.ShowAlertTip(alertTip);
					break;
				}
				case 3:{
					string alertTip = "恭喜您获得钻石VIP奖励\n" + AddVipProp(DataCenter.dataDropPropList[bacth].vip3);
					PortMgr.portUI.ShowAlertTip(alertTip);
					break;
				}
				default:{
					break;
				}
			}
		}


		// VIP entries are appended even when isFront is true: vipNum 0 picks vip1, 1 picks vip2,
		// and anything else picks vip3.
		switch (vipNum) {
			case 0:{
				AddVipProps(DataCenter.dataDropPropList[bacth].vip1,ref curProps);
				break;
			}
			case 1:{
				AddVipProps(DataCenter.dataDropPropList[bacth].vip2,ref curProps);
				break;
			}
			default:{
				AddVipProps(DataCenter.dataDropPropList[bacth].vip3,ref curProps);
				break;
			}
		}
		return curProps;
	}

	/// <summary>
	/// Grants each item's star1CountMin to the inventory, also adding it to vipCoins for item id 2.
	/// It returns one name×count line per item for the alert text.
	/// </summary>
	private string AddVipProp(DataDropPropItem[] vipProps){
		string temp = "";
		for (int i=0;i<vipProps.Length;i++){
			DataItemCenter.AddItemCount(vipProps[i].itemId, vipProps[i].star1CountMin);
			if (vipProps[i].itemId == 2)
				GameDataManager.addVal (G_DataType.vipCoins, vipProps [i].star1CountMin);
			
			temp = temp + DataItemCenter.GetItem(vipProps[i].itemId).name + "×" + vipProps[i].star1CountMin +"\n";
		}
		return temp;
	}

	/// <summary>
	/// Random.Range on ints excludes its maximum, so the +1 makes the max inclusive: min 2 and max
	/// 5 give 2 to 5.
	/// </summary>
	public int GetStarCurCount(DataDropPropItem item,int starLevel){
		switch (starLevel) {
			case 1:{
				return Random.Range(item.star1CountMin,item.star1countMax+1);
			}
			case 2:{
				return Random.Range(item.star2CountMin,item.star2countMax+1);
			}
			case 3:{
				return Random.Range(item.star3CountMin,item.star3countMax+1);
			}
			default:{
				return 0;
			}
		}
	}

	/// <summary>
	/// VIP entries use a fixed count of star1CountMin and are flagged vip so a second pass can find
	/// them.
	/// </summary>
	public void AddVipProps(DataDropPropItem[] vip,ref List<PropsDateVO> _curProps){
		for (int i=0; i<vip.Length; i++){
			PropsDateVO temp = new PropsDateVO();
			temp.id = vip[i].itemId;
			temp.curCount = vip[i].star1CountMin;
			temp.spriteName = vip[i].spriteName;
			temp.atlasName = vip[i].atlasName;
			temp.vip = true;
			_curProps.Add(temp);
		}
	}
}
