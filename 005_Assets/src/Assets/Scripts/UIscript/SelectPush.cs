/*
 * Drives a tutorial hand pointer on the character select screen. On Start it asks PushManager to
 * begin a push. The level is the count of item 1150, and the type is guide or normal depending on
 * DataItemCenter.GetFirstLevelView. StartPushGameStartButtonOnHand takes the start button from
 * SelectView and calls StartTouch, which shows the hand on that object and turns on touch mode.
 * While touch mode is on, Update counts time and swaps the up and down hand sprites every
 * changeHandTime seconds. EndTouch moves the hand to the origin, hides it and drops the follow
 * target.
 */
using UnityEngine;
/// <summary>
/// 新手推送首次进入选人界面的GUIDE功能脚本
/// </summary>
public class SelectPush : MonoBehaviour
{

    //static
    public static SelectPush instance = null;
    //public
    public GameObject startGameButton = null;//开始游戏按钮
    public GameObject hand = null;//手指GameObject
    public UISprite handSprite = null;
    public string upHandSpriteName;
    public string downHandSpriteName;
    //private
    bool isHandTouch = false;
    Vector3 handLocalPosition = Vector3.zero;
    public float changeHandTime = 0.5f;
    float curHandTime = 0f;
    
    
    GameObject handFollowGameObject = null;
    //推送需要数据类
    /// <summary>
    ///获取当前等级 
    /// </summary>
    /// <returns></returns>
    int GetLevelMax()
    {
        // The count of item 1150 is used as the level number.
        int id = DataItemCenter.GetItemCount(1150);
        return id;
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartPush();
    }

    void Update()
    {
        MainHandTouch();
        // This runs every frame whether or not touch mode is on, and it runs after MainHandTouch.
        // So the hand always ends the frame on the start button, and startGameButton must not be
        // null here.
        hand.transform.position = GetGameStartButtonPos();
    }

    void SetSelectStartButton()
    {
        if (SelectView.instance != null && SelectView.instance.startGameButton != null)
        {
            startGameButton = SelectView.instance.startGameButton;
        }
        else
        {
            // Only an error is logged in this case, so startGameButton keeps whatever value it
            // had, and StartTouch then reads that value.
            Debug.LogError("选人界面推送脚本找不到开始按钮");
        }
    }

    void FreeSelectStartButton()
    {
        startGameButton = null;
    }

    /// <summary>
    /// 获取开始按钮坐标点
    /// </summary>
    /// <returns></returns>
    Vector3 GetGameStartButtonPos()
    {
        Vector3 v1;
        {
            v1 = startGameButton.transform.position;
        }
        return v1;
    }

    /// <summary>
    /// 开始触摸
    /// </summary>
    /// <param name="_obj">需要被触摸的游戏物体</param>
    public void StartTouch(GameObject _obj)
    {
        //传入参数
        SetHandFollowGameObject(_obj);
        Vector3 pos = _obj.transform.position;
        //设置手指位置
        SetHandLocalPosition(pos);

        // Setting the position here means the hand shows at the target at once, instead of waiting
        // for the next Update.
        hand.transform.position = handLocalPosition;
        ShowHand();
        OpenHandTouch();
    }

    /// <summary>
    /// 触摸结束
    /// </summary>
    public void EndTouch()
    {
        // The stored position goes back to the world origin and the hand is moved there before it
        // is hidden.
        SetHandLocalPosition(Vector3.zero);
        hand.transform.position = handLocalPosition;
        HideHand();
        CloseHandTouch();
        FreeHandFollowGameobject();
    }

    void ShowHand()
    {
        hand.SetActive(true);
    }

    void HideHand()
    {
        hand.SetActive(false);
    }

    void OpenHandTouch()
    {
        isHandTouch = true;
    }

    void CloseHandTouch()
    {
        isHandTouch = false;
    }

    /// <summary>
    /// 传入世界坐标
    /// </summary>
    /// <param name="_pos"></param>
    public void SetHandLocalPosition(Vector3 _pos)
    {
        handLocalPosition = _pos;
    }

    /// <summary>
    /// 世界坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetHandLocalPosition()
    {
        return handLocalPosition;
    }

    void ChangeHandSprite()
    {
        // Any sprite name other than the up name is switched to the up name, so an unknown start
        // state settles into the up/down toggle.
        if (handSprite.spriteName == upHandSpriteName)
        {
            handSprite.spriteName = downHandSpriteName;
        }
        else
        {
            handSprite.spriteName = upHandSpriteName;
        }
    }

    bool CheckHandTime()
    {
        // When the time is reached, the timer goes back to 0 and any overshoot is dropped. With
        // changeHandTime 0.5 and frames of 0.2, it returns true on the third frame, at 0.6, and
        // restarts from 0.
        if (curHandTime >= changeHandTime)
        {
            curHandTime = 0f;
            return true;
        }
        else
        {
            return false;
        }
    }


    void MainHandTouch()
    {
        // The timer only runs in touch mode. EndTouch does not reset it, so leftover time carries
        // into the next touch.
        if (!isHandTouch) return;
        {
            curHandTime += Time.deltaTime;
            //提示手掌点击切换
            if (CheckHandTime())
            {
                ChangeHandSprite();
            }
            // Touch mode needs a follow target that is not null. EndTouch turns off touch mode
            // before it clears the target.
            hand.transform.position = handFollowGameObject.transform.position;
        }
    }

    void SetHandFollowGameObject(GameObject _obj)
    {
        handFollowGameObject = _obj;
    }

    void FreeHandFollowGameobject()
    {
        handFollowGameObject = null;
    }

    public void StartPush ()
    {
        PushManager.StartPush(GetLevelMax (),
            DataPushGameSite.greatLevel,
            DataItemCenter.GetFirstLevelView(GetLevelMax()) ? DataPushPlayTimesType.guide : DataPushPlayTimesType.normal);
    }

    public void StartPushGameStartButtonOnHand ()
    {
        SetSelectStartButton();
        StartTouch (startGameButton);
    }

}
