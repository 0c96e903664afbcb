/*
 * Chooses an avatar, snowboard or weapon id from fixed lists and stores it with
 * GameDataManager.setVal under the matching G_DataType key. With checkOwn, an id qualifies when
 * its item count is above 0 or PortMgr.portUI reports it on trial; without checkOwn, only ids with
 * a count of 0 or less qualify. The Select methods take the first qualifying id in list order, and
 * the Random methods pick among all qualifying ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoSelectEquipUtil : MonoBehaviour
{
    public static AutoSelectEquipUtil instance;

    //根据顺序选择装备
    public int[] avatarList = new int[] { 104, 103, 102, 101, 100 };
    public int[] snowboardList = new int[] { 968, 967, 966, 965, 964, 963, 962, 961, 960 };
    public int[] weaponList = new int[] { 1113, 1110, 1107, 1104, 1101 , 1112, 1109, 1106, 1103, 1100 };
   
    void Awake()
    {
        instance = this;
    }

    public void SelectPlayer(bool checkOwn)
    {
        SelectEquip(G_DataType.SELECT_PLAYER, avatarList, checkOwn);
    }

    public void SelectSnowboard(bool checkOwn)
    {
        SelectEquip(G_DataType.SELECT_SNOWBOARD, snowboardList, checkOwn);
    } 

    public void SelectWeapon(bool checkOwn)
    {
        SelectEquip(G_DataType.SELECT_WEAPON, weaponList, checkOwn);
    }

    public void RandomSelectPlayer(bool checkOwn)
    {
        RandomEquip(G_DataType.SELECT_PLAYER, avatarList, checkOwn);
    }

    public void RandomSelectSnowboard(bool checkOwn)
    {
        RandomEquip(G_DataType.SELECT_SNOWBOARD, snowboardList, checkOwn);
    }

    public void RandomSelectWeapon(bool checkOwn)
    {
        RandomEquip(G_DataType.SELECT_WEAPON, weaponList, checkOwn);
    }

    private void RandomEquip(G_DataType equipType, int[] equipList, bool checkOwn)
    {
        List<int> currList = new List<int>();
        int i = 0;
        for (i = 0; i < equipList.Length; i++)
        {
            if (CheckEquip(equipList[i], checkOwn))
            {
                currList.Add(equipList[i]);
            }
        }

        if (currList.Count > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so each qualifying id is
            // equally likely; with 3 matches the index is 0, 1 or 2.
            int idx = currList[Random.Range(0, currList.Count)];
            GameDataManager.setVal(equipType, idx);
            Debug.Log("AutoSelectUtil Random" + equipType + " id:" + idx + " checkOwn:" + checkOwn);
        }
        else
        {
            Debug.Log("AutoSelectUtil NoRandom " + equipType +" checkOwn:" + checkOwn);
            // Only the owned check clears the slot to 0 when nothing qualifies; without checkOwn
            // the stored value is left as it was.
            if (checkOwn)
            {
                GameDataManager.setVal(equipType, 0);
            }
        }
    }

    private void SelectEquip(G_DataType equipType, int[] equipList, bool checkOwn)
    {
        for (int i = 0; i < equipList.Length; i++)
        {
            if (CheckEquip(equipList[i], checkOwn))
            {
                Debug.Log("AutoSelectUtil Select" + equipType + " id:" + equipList[i] + " checkOwn:" + checkOwn);
                GameDataManager.setVal(equipType, equipList[i]);
                // Returning here makes list order the priority: the earliest qualifying id wins
                // even when later ones also qualify.
                return;
            }
        }
        Debug.Log("AutoSelectUtil NoSelect " + equipType + " id:"+equipList + " checkOwn:" + checkOwn);
        if (checkOwn)
        {
            GameDataManager.setVal(equipType, 0);
        }
    }

    private bool CheckEquip(int equipId, bool checkOwn)
    {
        if (checkOwn)
        {
            return DataItemCenter.GetItemCount(equipId) > 0 || PortMgr.portUI.CheckItemIsOnTry(equipId);
        }else{
            return DataItemCenter.GetItemCount(equipId) <= 0;
        }
    }
}
