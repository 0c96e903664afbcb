/*
 * Chooses the first screen when this object starts, clears the launch flag, and sets
 * MAX_UNLOCKED_LEVEL_GRADE to -999.
 */
using UnityEngine;
using ItemManger;
using GameData;
using GameUtil;

public class MenuViewInit : MonoBehaviour {
	// Use this for initialization
	void Start () {
		print ("gameObject = " + gameObject);

		if (UILocalData.menuViewFromStupup) {
			// From launch, a new day opens DailyView and any other day opens MenuView.
			if (DailyLogin.isNewDay()) {
				UIManager.OpenView("DailyView", "DailyView");
			} else {
				UIManager.OpenView ("MenuView", "None");
			}
		} else {
			PortMgr.portGame.MainViewSclectPlayer ();
		}
		UILocalData.menuViewFromStupup = false;
		
		GameDataManager.setVal (G_DataType.MAX_UNLOCKED_LEVEL_GRADE, -999);
	}
}
