/*
 * Tracks a single timed trial of an item, persisting the start time with the trial length as one
 * underscore-joined string, and the tried item ids, through DataItemCenter. StartTry checks that
 * the item isn't owned and that the stored id list allows a trial, then saves the id and writes
 * and re-reads the start record. ContinueTry restores the last nonzero id and the record to tell
 * whether time remains. GetSurplusTimeText is meant to be polled: when the time first runs out it
 * raises ActiveTryHandleEvent, then StopTry writes a zero-length record and raises and clears
 * CloseTryHandleEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;



/// <summary>
/// 试用系统
/// </summary>
public delegate void ActiveTryHandle ();
public delegate void CloseTryHandle();
public class TrySystem
{
    private static TrySystem _instance;
    public static TrySystem instance
    {
        get
        {
            // Created lazily; assigning null through the setter makes the next read build a fresh
            // instance with empty state.
            if (_instance == null) _instance = new TrySystem();
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    // 试用时间
    private int showTime = 0;
    // 设置试用时间，单位秒
    public void SetShowTime( int _value )
    {
        showTime = _value;
    }

    // 记录试用开始时间
    private DateTime recordTime;
    private void RecordTime()
    {
        DateTime t = System.DateTime.Now;
        // Seven fields: local year, month, day, hour, minute, second, then the trial length in
        // seconds at index 6.
        string tempStr =  t.Year + "_" + t.Month +"_"+t.Day+ "_"+t.Hour +"_"+t.Minute+"_"+t.Second + "_" +showTime;
        DataItemCenter.SetLastTimeRecord( tempStr );
    }
    // 取得记录
    private void GetRecordTime()
    {
        string tempStr = DataItemCenter.GetLastTimeRecord( "" );
        Debug.Log( tempStr );
        // An empty record is written from the current time and showTime and read back, so the
        // parsing below has seven fields.
        if ( tempStr == "" )
        {
            RecordTime();
            tempStr = DataItemCenter.GetLastTimeRecord( "" );
        }

        string[] tempArr = tempStr.Split( '_' );
        // The length comes from the stored record, so a restored trial keeps its saved duration.
        showTime = int.Parse( tempArr[6] );
        recordTime = new DateTime( int.Parse( tempArr[0] ), int.Parse( tempArr[1] ), int.Parse( tempArr[2] ), int.Parse( tempArr[3] ), int.Parse( tempArr[4] ), int.Parse( tempArr[5] ) );
        Debug.Log( recordTime );
    }

    // 取得剩余时间
    private bool islastTimeOpen = false;
    private int GetSurplusTime()
    {
        // The fractional part of elapsed seconds is dropped; e.g. showTime 600 recorded 150
        // seconds ago gives 450. Elapsed time at or past the length gives 0.
        int finalTime = showTime - ( int ) ( System.DateTime.Now - recordTime ).TotalSeconds;
        if ( finalTime > 0 )
        {
            islastTimeOpen = true;
            return finalTime;
        }
        else
        {
            return 0;
        }

    }
    // 判断是否在试用时间之内
    private bool IsShowTime()
    {
        if ( GetSurplusTime() == 0 )
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    // 设置试用物品
    private void SetTryItem( int _id )
    {
        if ( !CheckItemIdHasBeenSaved( _id ) )
        {
            DataItemCenter.SetLastTryItem( _id.ToString() );
        }
        itemId = _id;
    }
    private bool CheckItemIdHasBeenSaved( int _id )
    {
        // The result depends only on the loaded list, not on _id: false exactly when the first
        // entry is 0, which is what SetItemList leaves for an empty record.
        if ( savedItemIdList.Count > 0 && savedItemIdList[0] == 0 )
            return false;
        else
            return true;
    }
    // 取得 一起试用的物品
    int itemId = -1;
    // 已经被试用的物品
    // 主要是为了防止那些被试用过的物品重新再被试用
    List<int> savedItemIdList = new List<int>();
    private int GetLastTryItem()
    {
        // Scans from the end so the most recent nonzero id wins; e.g. the list 0, 5, 0 gives 5. An
        // all-zero or empty list gives 0.
        for ( int i = savedItemIdList.Count - 1; i > -1; i-- )
        {
            if ( savedItemIdList[i] != 0 )
                return savedItemIdList[i];
        }
        return 0;
    }

    // 设置试用物品队列
    private void SetItemList()
    {
        savedItemIdList.Clear();
        string tempStr = DataItemCenter.GetLastTryItem( "" );
        // An empty record becomes a single 0; empty segments from doubled or trailing underscores
        // are skipped, and a non-numeric segment makes int.Parse throw.
        if ( tempStr == "" )
            tempStr = "0";
        string[] tempArr =tempStr .Split( '_' );
        foreach ( string s in tempArr )
        {
            if ( s != "" )
                savedItemIdList.Add( int.Parse( s ) );
        }
        if ( !( savedItemIdList.Count > 0 ) )
        {
            savedItemIdList.Add( 0 );
        }
    }
    // 检测当前试用物品是否可以试用
    private bool CheckItemCanTry()
    {
        // Throws if the list is still empty, which happens only before SetItemList has run.
        if ( itemId == savedItemIdList[ savedItemIdList.Count - 1 ]  )
            return true;
        else
            return false;
    }

    #region 给外部调用的方法



    /// <summary>
    /// 试用物品
    /// </summary>
    /// <param name="_id">物品id</param>
    /// <param name="_time">试用时间</param>
    /// <returns></returns>
    public bool StartTry( int _id, int _time )
    {
        if( DataItemCenter.GetItemCount(_id) > 0  )
        {
            Debug.LogError( "物品已经购买，不推送试用" );
            return false;
        }

        if( !CheckCanStartTry(_id) )
            return false;
        
        // The record is written and then re-read so recordTime and showTime match the stored
        // string; the flags are reset so expiry can fire once for this trial.
        SetTryItem( _id );
        SetShowTime( _time );
        RecordTime();
        GetRecordTime();
        isSendEvent = false;
        islastTimeOpen = true;
        return true;
    }

    public bool CheckCanStartTry(int _itemId)
    {
        if (DataItemCenter.GetItemCount(_itemId) > 0)
        {
            Debug.LogError("物品已经购买，不推送试用");
            return false;
        }

        SetItemList();
        if (CheckItemIdHasBeenSaved(_itemId))
            return false;
        else
            return true;
    }

    /// <summary>
    /// 结束试用
    /// </summary>
    public void StopTry()
    {
        // Writes a zero-length record so a later ContinueTry finds no remaining time; close
        // handlers are cleared after one call, so each subscription fires at most once.
        SetTryItem( 0 );
        SetShowTime( 0 );
        RecordTime();
        GetRecordTime();
        if (CloseTryHandleEvent != null)
        {
            CloseTryHandleEvent();
            CloseTryHandleEvent = null;
        }
    }

    /// <summary>
    /// 继续试用
    /// </summary>
    /// <returns>true 有试用物品 false 没有试用物品</returns>
    public bool ContinueTry()
    {
        SetItemList();
        itemId = GetLastTryItem();
        if ( itemId == 0 )
            return false;
        if( DataItemCenter.GetItemCount(itemId) > 0  )
        {
            Debug.LogError( "物品已经购买，不推送试用" );
            return false;
        }
        GetRecordTime();

        bool t = IsShowTime();
        return t;
    }

    private bool isSendEvent = false;
    /// <summary>
    /// 得到试用剩余时间
    /// </summary>
    /// <returns></returns>
    public string GetSurplusTimeText()
    {
        int t = GetSurplusTime();
        // Expiry fires once per open trial: isSendEvent blocks repeats until StartTry resets it,
        // and islastTimeOpen requires time to have remained earlier.
        if( t == 0 && !isSendEvent && islastTimeOpen )
        {
             islastTimeOpen = false;
            isSendEvent = true;
            // 试用时间用完了
            OpenCheckTryState();
            StopTry();           

        }
        // E.g. 3725 seconds gives 1 hour, 2 minutes, 5 seconds.
        int h = t / 3600;
        int m = ( t - 3600 * h ) / 60;
        int s = t - 3600 * h - 60 * m;
        string tStr = "剩余时间:" + h + "时" + m + "分" + s + "秒";
        return tStr;
    }

    /// <summary>
    /// 得到正在试用的物品
    /// </summary>
    /// <returns></returns>
    public int GetTryItem()
    {
        // -1 means no trial has been set or restored yet and is reported as 0.
        if( itemId == -1 )
            return 0;
        return itemId;
    }

    /// <summary>
    /// 得到队列中最后一个试用过的物品
    /// </summary>
    /// <returns></returns>
    public int GetLastTryItemInList()
    {
        return GetLastTryItem();
    }

    #endregion

    #region 给外部调用的事件

    public event ActiveTryHandle ActiveTryHandleEvent;
    public event CloseTryHandle CloseTryHandleEvent;
    /// <summary>
    /// 告知外部，展示试用
    /// </summary>
    public void OpenCheckTryState()
    {
        if ( ActiveTryHandleEvent != null )
        {
            ActiveTryHandleEvent();
        }
    }   
    #endregion
}
