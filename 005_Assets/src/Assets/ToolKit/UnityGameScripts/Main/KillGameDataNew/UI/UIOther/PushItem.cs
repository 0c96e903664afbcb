/*
 * Decides which item offer to show the player around a level: at its start, after a loss, or at
 * one or three stars. Each public entry takes a 1-based batch number and picks that batch's list
 * from DataCenter.dataPushLevelList. It then walks the list for the first item the player has none
 * of, or holds below the listed level. An unowned item opens the package view and an underleveled
 * one opens a one-key view. A flag passed by ref down the chain comes back as the return value,
 * and other code reaches the component through the static instance set in Awake.
 */
using System;
using UnityEngine;



/// <summary>
/// 推送功能
/// </summary>
public class PushItem : MonoBehaviour {

    /// <summary>
    /// The push type picks both which batch list is read and which view opens; NONE has no case in
    /// the private ShowPush, so it leaves isOpen unchanged.
    /// </summary>
    public enum PushType
    {
        NONE,
        START,
        END,
        STAR_EMPTY,
        STAR_FULL,
    }
    
    /// <summary>
    /// Set in Awake; if several components exist, the last one to wake is kept.
    /// </summary>
    public static PushItem instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// END reads levelLost, STAR_EMPTY reads levelStar1 and STAR_FULL reads levelStar3.
    /// </summary>
    private void ShowPush(int batch, PushType pushTpye, ref bool isOpen)
    {
        switch (pushTpye)
        {
            case PushType.START:
                this.ShowPush(batch, DataCenter.dataPushLevelList[batch].levelStart, pushTpye, ref isOpen);
                break;
            case PushType.STAR_EMPTY:
                this.ShowPush(batch, DataCenter.dataPushLevelList[batch].levelStar1, pushTpye, ref isOpen);
                break;
            case PushType.STAR_FULL:
                this.ShowPush(batch, DataCenter.dataPushLevelList[batch].levelStar3, pushTpye, ref isOpen);
                break;
            case PushType.END:
                this.ShowPush(batch, DataCenter.dataPushLevelList[batch].levelLost, pushTpye, ref isOpen);
                break;
        }
    }


    /// <summary>
    /// List order is the priority: the first entry that is unowned or below its level wins and the
    /// method returns at once. Example: with A (level 2, needs 3) before B (unowned), A's level
    /// view opens. Only when no entry qualifies is isOpen cleared.
    /// </summary>
    public void ShowPush(int batch, DataPushLevelItem[] pushList, PushType pushType, ref bool isOpen)
    {
        bool isShowOK = false;
        for (int i = 0; i < pushList.Length; i++)
        {
            // Ownership is tested before level, so an unowned entry gets the package panel rather
            // than the level view.
            if( DataItemCenter.GetItemCount( pushList[i].id ) == 0 )
            { 
                ShowPushPanel(pushList[i].type, pushList[i].id, pushType, ref isOpen);
                isShowOK = true;
                return;
            }
            else if( DataItemCenter.GetItemLevel(pushList[i].id) < pushList[i].level )
            {
                ShowPushLevel(pushList[i].type, pushList[i].id, ref isOpen, pushType);
                isShowOK = true;
                return;
            }
        }
        if( isShowOK == false )
        {
          isOpen = false;
        }
       
    }

    public void ShowPushLevel(int type,int itemId, ref bool isOpen, PushType pushType )
    {
        // A type of 0 shows nothing and reports the push as not open.
        if( type == 0 )
        {
            isOpen = false;
            return;
        }

        Debug.Log(" type = " + type + " itemId = " + itemId + " PushType = ShowPushLevel");

        // Only START opens OneKeyView; every other push type uses OneKeyOverView.
        if (pushType == PushType.START )
        {
            UIManager.OpenView("OneKeyView", "None");
            OneKeyView.instance.initView(itemId);
        }
        else
        {
            UIManager.OpenView("OneKeyOverView", "None");
            OneKeyOverView.instance.initView(itemId);
        }
    }
   
    public void ShowPushPanel(int type, int itemId, PushType pushType, ref bool isOpen)
    {
        if( type == 0 )
        {
            isOpen = false;
            return;
        }

        Debug.Log(" type = " + type + " itemId = " + itemId + " PushType = " + pushType + " ShowPushPanel");

        // START calls PushAtStart; all other push types fall through to PushAtEnd.
        switch (pushType)
        {
            case PushType.START:
                {
                    UIManager.OpenView(PhysicPackageView.PhysicalView, "None");
                    PhysicPackageView.instance.PushAtStart(type, itemId);
                    break;
                }
            default:
                {
                    UIManager.OpenView(PhysicPackageView.PhysicalView, "None");
                    PhysicPackageView.instance.PushAtEnd(type, itemId);
                    break;
                }
               
        }
    }

    public bool ShowPushAtStart(int _batch)
    {
        // isOpen starts true and is cleared only when no entry qualifies or the chosen entry has
        // type 0.
        bool isOpen = true;
        // Batch numbers are 1-based, so ShowPushAtStart(3) reads dataPushLevelList[2].levelStart.
        int batch = _batch - 1;

        ShowPush(batch, PushType.START, ref isOpen);

        Debug.Log("isOpen = " + isOpen);

        return isOpen;
    }

    public bool ShowPushAtEnd(int _batch)
    {
        bool isOpen = true;
        int batch = _batch - 1;

        ShowPush(batch, PushType.END, ref isOpen);

        Debug.Log("isOpen = " + isOpen);

        return isOpen;
    }


    public bool ShowPushAtStarEmpty(int _batch)
    {
        bool isOpen = true;
        int batch = _batch - 1;

        ShowPush(batch, PushType.STAR_EMPTY, ref isOpen);

        Debug.Log("isOpen = " + isOpen);

        return isOpen;
    }

    public bool ShowPushAtStarFull(int _batch)
    {
        bool isOpen = true;
        int batch = _batch - 1;

        ShowPush(batch, PushType.STAR_FULL, ref isOpen);

        Debug.Log("isOpen = " + isOpen);

        return isOpen;
    }


    /// <summary>
    /// Suggests the first unowned item in list order; if the player owns every one, an entry is
    /// picked at random instead.
    /// </summary>
    public void PushRecommendItem(DataPushLevelItem[] pushList)
    {
        for ( int i = 0; i < pushList.Length;i++)
        {
            if (DataItemCenter.GetItemCount(pushList[i].id) == 0)
            {
                BackBomUIInterface.instance.ShowSuggestPanel(pushList[i].type, pushList[i].id);
                return;
            }

        }


        // Unity's integer Random.Range excludes its upper bound, so k runs from 0 to Length - 1.
        int k = UnityEngine.Random.Range(0, pushList.Length);
        BackBomUIInterface.instance.ShowSuggestPanel(pushList[k].type, pushList[k].id);

        
    }

    public void ShowPushRecommendItem(int _batch)
    {
       // Uses the same 1-based to 0-based conversion as the other entry points, but reads the
       // batch's levelInfo list.
       int batch = _batch - 1;
        Debug.Log(" batch = " + batch);
        PushRecommendItem(DataCenter.dataPushLevelList[batch].levelInfo);
    }
}
