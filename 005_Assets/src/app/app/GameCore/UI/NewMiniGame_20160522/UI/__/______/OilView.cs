/*
 * Offers to spend one oil item to continue a level, with a countdown that ends the level without a
 * purchase when it runs out. Update advances the countdown by wall-clock frame time from
 * Time.realtimeSinceStartup, independent of Time.timeScale, and fills the frame sprite to match.
 * While the first-buy flag is unset, it also animates a hint hand over the use button. OnClickGoOn
 * stops the countdown and picks an owned oil type. It then either spends one and reports to the
 * game port, or hides this view and opens GiftView for an oil pack. GiftView later reactivates
 * this view or restarts the countdown.
 */
using MiniGame;
using UnityEngine;


public class OilView : BaseTweenView
{

    public static OilView instance;

    /// <summary>
    /// Full countdown length in seconds; the frame fill is curTime divided by this, so 1.0 of 2.0
    /// seconds left shows half.
    /// </summary>
    public float countdownTime = 2.0f;//倒计时时间
    /// <summary>
    /// Seconds remaining; starts at countdownTime in Start and can end slightly below zero on the
    /// last frame.
    /// </summary>
    float curTime = 0.0f;
    float lastTime = 0.0f;//上一帧时间
    float localUpdateTime = 0.0f;//每帧更新时间
    /// <summary>
    /// Set by OnClickGoOn before using oil; cleared by StartCountDown when the player returns from
    /// GiftView without buying.
    /// </summary>
    bool stopCountTime = false;//停止倒计时
    public UISprite frameSpriteForTime;

    public UISprite oilSprite;

    public GameObject useButton;

    int greenOilCount = 0;

    int blueOilCount = 0;

    int redOilCount = 0;

    public UILabel countLable;

    public string greenOilSpriteName;
    public string redOilSpriteName;
    public string blueOilSpriteName;


    public UIAtlas giftAtlas;

    public Vector3 spriteMoveStartPos;
    public Vector3 spriteMoveEndPos;
    public Vector2 spriteScaleSize;

    /// <summary>
    /// Chosen by GetOil: 0 green, 1 blue, 2 red, -1 none owned; UseOil branches on it.
    /// </summary>
    private int curOil = -1;

    public float UIMoveAvatarGap = 1.6f;

    public GameObject hand;
    public UISprite handSprite;

    public string upHandSpriteName;
    public string downHandSpriteName;


    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// SetCurTime has to run before the first Update; otherwise the first delta would be measured
    /// from a lastTime of 0, which is the whole time since startup.
    /// </summary>
    void Start()
    {

        SetCurTime();
        ShowPanel();

       
    }

    /// <summary>
    /// HandInUpdate runs before SetLocalUpdateTime, so the hand timer uses the previous frame's
    /// delta; after that the countdown advances.
    /// </summary>
    void Update()
    {

        HandInUpdate();


        SetLocalUpdateTime();
        // On expiry the level ends as if the player declined.
        if (CountDown())
        {
            OnClickReturn();
        }
        SetCountDownSprite();
    }

    public void ShowPanel()
    {
        // The hint hand is started only while the first-buy flag is 0.
        if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0)
        {
            StartTouch(useButton);
        }
        else
        {
            CloseHandTouch();
        }


        GetOil();

        // With no oil owned (-1), the default case shows the green sprite with a count of 0.
        switch (curOil)
        {
            case 0:
                SetOilSprite(greenOilSpriteName);
                SetOilTxt(greenOilCount);

                break;
            case 2:
                SetOilSprite(redOilSpriteName);
                SetOilTxt(redOilCount);

                break;
            case 1:
                SetOilSprite(blueOilSpriteName);
                SetOilTxt(blueOilCount);

                break;
            default:
                SetOilSprite(greenOilSpriteName);
                SetOilTxt(greenOilCount);

                break;
        }
    }

    void SetOilSprite(string _spriteName)
    {
        oilSprite.spriteName = _spriteName;
    }

    void SetOilTxt(int _count)
    {

        countLable.text = "当前拥有" + _count + "个";
    }

    public void OnClickReturn()
    {
        // LevelEndBuy(false, 0) tells the game that no oil was used.
        PortMgr.portGame.LevelEndBuy(false, 0);
        UIManager.CloseView("OilView");
    }

    public void SetCountDownSprite()
    {
        if (curTime <= 0)
        {
            frameSpriteForTime.fillAmount = 0.0f;

        }
        else
            frameSpriteForTime.fillAmount = curTime / countdownTime;
    }

    void SetCurTime()
    {
        curTime = countdownTime;
        lastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// The delta is the wall-clock time between successive calls.
    /// </summary>
    void SetLocalUpdateTime()
    {
        localUpdateTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Resets lastTime so the time spent in GiftView is not subtracted in a single frame; curTime
    /// keeps whatever was left.
    /// </summary>
    public void StartCountDown()
    {
        stopCountTime = false;
        lastTime = Time.realtimeSinceStartup;
    }

    void StopCountDown()
    {
        stopCountTime = true;
    }

    bool CountDown()
    {
        if (stopCountTime)
            return false;
        // With 0.01 s left and a 0.02 s frame, curTime becomes -0.01 and the method returns true.
        curTime -= localUpdateTime; //每帧时间 = 当前时间 - 上一帧时间
        if (curTime > 0)
            return false;
        else
            return true;
    }

    void GetOilCount()
    {

        greenOilCount = DataItemCenter.GetItemCount(820);
        blueOilCount = DataItemCenter.GetItemCount(821);
        redOilCount = DataItemCenter.GetItemCount(822);

    }

    /// <summary>
    /// Refreshes all three counts and prefers blue, then red, then green.
    /// </summary>
    int GetOil()
    {

        GetOilCount();

        if (blueOilCount > 0)
        {
            curOil = 1;
            return blueOilCount;
        }
        else if (redOilCount > 0)
        {
            curOil = 2;
            return redOilCount;
        }
        else if (greenOilCount > 0)
        {
            curOil = 0;
            return greenOilCount;
        }
        else
        {
            curOil = -1;
            return 0;
        }


    }

    /// <summary>
    /// With none owned, opens GiftView with gift 2002 or 2001 according to the first-buy test.
    /// Otherwise it subtracts _useCount from the cached and stored counts, passes that oil's
    /// configured value to LevelEndBuy, plays its fly-in tip and closes.
    /// </summary>
    public void UseOil(int _useCount)
    {
        switch (curOil)
        {
            case -1:
                UIManager.OpenView("GiftView", "OilView");

                if (DataItemCenter.GetFirstBuy("freeGift", 0) == 0 && UILocalData.SkipGiftFreePayment() == false)
                    GiftView.instance.InitDataSprite(2002, GiftType.OIL);
                else
                    GiftView.instance.InitDataSprite(2001, GiftType.OIL);

                // Hidden rather than closed, so GiftView's OilReturn or OnCallOil can reactivate
                // this same instance.
                gameObject.SetActive(false);
                break;
            case 0:
                greenOilCount -= _useCount;
                // A negative amount removes items from the stored count.
                DataItemCenter.AddItemCount(820, _useCount * -1);

                PortMgr.portGame.LevelEndBuy(true, DataCenter.GetDataItemInt(820));
                PublicSetViewMovie("nengliang1");
                UIManager.CloseView("OilView");
                break;
            case 2:
                redOilCount -= _useCount;
                DataItemCenter.AddItemCount(822, _useCount * -1);

                PortMgr.portGame.LevelEndBuy(true, DataCenter.GetDataItemInt(822));
                PublicSetViewMovie("nengliang2");
                UIManager.CloseView("OilView");
                break;
            case 1:
                blueOilCount -= _useCount;
                DataItemCenter.AddItemCount(821, _useCount * -1);

                PortMgr.portGame.LevelEndBuy(true, DataCenter.GetDataItemInt(821));
                PublicSetViewMovie("nengliang3");
                UIManager.CloseView("OilView");
                break;
        }


    }

    public void PublicSetViewMovie(string _spriteName)
    {
        GameView.instance.RepeatTip(spriteMoveStartPos, spriteMoveEndPos, spriteScaleSize, _spriteName,
            giftAtlas);
    }

    public void OnClickGoOn()
    {
        StopCountDown();
        GetOil();
        UseOil(1);
    }


    #region 手指动画

    /// <summary>
    /// 手指触摸时间
    /// </summary>
    public float changeHandTime = 0.5f;
    float curHandTime = 0.0f;

    private bool isHandTouch = false;

    Vector3 handLocalPosition = new Vector3();

    GameObject handFollowGameObject = null;

    /// <summary>
    /// Records the target for MainHandTouch, snaps the hand onto it, shows the hand and turns the
    /// animation on.
    /// </summary>
    public void StartTouch(GameObject _obj)
    {
        SetHandFollowGameObject(_obj);
        Vector3 _pos = _obj.transform.position;
        SetHandLocalPosition(_pos);

        //然后在设置手指的位置
        //因为要直接读区_obj的transform 得到的localposition不是相对于self的坐标 所以等下直接将position赋值给手指对象
        hand.transform.position = handLocalPosition;

        ShowHand();

        OpenHandTouch();
    }

    /// <summary>
    /// Undoes StartTouch: moves and hides the hand, stops the animation and drops the followed
    /// object.
    /// </summary>
    public void EndTouch()
    {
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

    public void SetHandLocalPosition(Vector3 _pos)
    {
        handLocalPosition = _pos;
    }

    public Vector3 GetHandLocalPosition()
    {
        return handLocalPosition;
    }

    void ChangeHandSprite()
    {
        if (handSprite.spriteName == upHandSpriteName)
        {
            handSprite.spriteName = downHandSpriteName;
        }
        else
        {
            handSprite.spriteName = upHandSpriteName;
        }
    }

    /// <summary>
    /// Fires once per changeHandTime and resets the accumulator, so at 0.5 s the sprite flips about
    /// twice a second.
    /// </summary>
    bool CheckHandTime()
    {
        if (curHandTime >= changeHandTime)
        {
            curHandTime = 0.0f;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Accumulates frame time, toggles between the up and down sprites, and keeps the hand on the
    /// followed object.
    /// </summary>
    void MainHandTouch()
    {
        if (!isHandTouch)
            return;

        curHandTime += localUpdateTime;


        if (CheckHandTime())
        {
            ChangeHandSprite();

        }

        hand.transform.position = handFollowGameObject.transform.position;
    }

    private void SetHandFollowGameObject(GameObject _obj)
    {
        handFollowGameObject = _obj;
    }

    private void FreeHandFollowGameobject()
    {
        handFollowGameObject = null;
    }

    void HandInUpdate()
    {
        if (!isHandTouch)
            return;

        MainHandTouch();

        // Runs after MainHandTouch, so the hand's final position each frame is the use button's.
        hand.transform.position = useButton.transform.position;
    }

    #endregion
}
