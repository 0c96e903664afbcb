/*
 * Drives the level map screen. Start reads the highest reached level (levelMax), builds one
 * LevelViewItemSite per level row, places the rival, sets the parallax scales and centres the
 * list. OnUpdate then refreshes stamina, the pooled map items, the background and the spline
 * camera each frame. Map items, cup items and path dots are taken from and returned to three pools
 * as their sites enter or leave a horizontal window around the scroll position. clickType works as
 * a one-action lock shared by the click handlers through IsNoneClick. The camera fly-in ends by
 * starting the PushManager sequence, and MoveList, MoveRival and EndHandTouchCup continue it with
 * PushManager.NextPush.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MovieClip;

/// <summary>
/// Which action currently holds the view; None means a new click may be accepted, and HideTweenEnd
/// uses Start to skip reopening SelectView.
/// </summary>
public enum LevelViewClickType
{
	None,
	Submit,
	Back,
	Level,
    Push,
	InActive,
    Start,
}

public class LevelView : BaseTweenView {
	public static LevelView instance;
    public GameObject levelMaxParticle;
    public int maxStar=0;
	public UINum physical;
	public GameObject timeObj;
	public UINum minute_Num;
	public UINum second_Num;
    public UINum fullPhysical;
    public GameObject maxPhysical;
	public TweenPosition[] topBar;
	/// <summary>
	/// Assigned in ShowLevelViewInfo; ShowInfoView reads it, so it must run after that assignment.
	/// </summary>
	GameObject infoViewGameObject;

	/// <summary>
	/// Starts as Push in Start, so clicks are refused until EndLevelViewPush sets it back to None.
	/// </summary>
	public LevelViewClickType clickType;

	public GameObject scrollBoxObj;
	public UIScrollView scrollView;

	public GameObject itemPrefab;
	/// <summary>
	/// Accumulated Euler angles, advanced by rotIconSpeed per second in UpdateItem and applied only
	/// to icons of reached levels.
	/// </summary>
	Vector3 rotIconCurr = Vector3.zero;
	public Vector3 rotIconSpeed;

    /// <summary>
    /// Read from item 1150 in Start, then clamped in InitSiteList to the last site index, so it can
    /// safely index itemSiteList afterwards.
    /// </summary>
    int levelMax=0;
    int tempLevel = -1;
    /// <summary>
    /// ShowHand is called after the opening sequence only while levelMax is below this value.
    /// </summary>
    public int endLevelHand = 4;
	/// <summary>
	/// One entry per DataCenter.dataLevelList row, in the same order; entries keep their pooled
	/// item, cup and dot objects while visible.
	/// </summary>
	LevelViewItemSite[] itemSiteList;

    /// <summary>
    /// Level the rival currently stands on; MoveRival steps it one level per call toward
    /// nextLevelRival.
    /// </summary>
    public int curLevelIdRival=1;
    public int defLevelRival=1;
    public int nextLevelRival = 1;
    public GameObject RivalObj;
    public TweenPosition twPosRival;
    public UISprite rivalIcon;
    public string RivalSpriteName="DuiZhangXiong";
    public Transform showPoint;
    public float rivalUpValue = 1f;
	/// <summary>
	/// Inactive level items waiting for reuse; GetItem takes from the end of the list.
	/// </summary>
	List<GameObject> itemPool=new List<GameObject>();
	List<GameObject> cupItemPool=new List<GameObject>();

	/// <summary>
	/// Left bound for the list's x position, recomputed in MoveList and ShowInMiddle from
	/// listSiteLeft and listSiteRight.
	/// </summary>
	float minMove;
	public float strength=1f;
	public float maxMove=1f;
	public Transform levelList;
	public Transform listSiteLeft;
	public Transform listSiteRight;

	public string levelTagNormal;
	public string levelTagMax;

	public GameObject cupItemPrefab;

	/// <summary>
	/// Fraction of a segment between the middle dot and each side dot; ShowPoint clamps it to
	/// 0..0.5.
	/// </summary>
	public float starPointCutDistance;
	public int separateCount = 5;
	public GameObject pointPrefab;
	public List<Transform> pointPool=new List<Transform>();
	/// <summary>
	/// Keeps SetStarMovie from starting the star animation more than once per view instance.
	/// </summary>
	bool starMoviePlay = false;

	public LevelViewBG[] bgList;

	public UINum money;
	public UINum diamond;
	public UINum star;
    public UINum tili;

    public SplineController spline;
    /// <summary>
    /// Camera progress along the spline in the range 0..1; it stays -1 until InitCameraAni sets a
    /// start value.
    /// </summary>
    float persentSpline = -1;
    /// <summary>
    /// 0 runs the fly-in, 2 runs the fly-out, and any other value leaves the camera where it is.
    /// </summary>
    int cameraState = -1;
    /// <summary>
    /// Progress added per second; with 0.01 a full pass from 0 to 1 takes 100 seconds.
    /// </summary>
    public float addPersent = 0.01f;
    public Transform myCamera;
    /// <summary>
    /// Cleared by EventCameraIn so the push sequence starts only on the first completed fly-in.
    /// </summary>
    bool isCameraJustIn = true;

    public string upHand;
    public string downHand;
    public UISprite handSprite;
    public Transform handOriginalParent;
    /// <summary>
    /// Seconds since the hand sprite last swapped; ChangeHand resets it through its ref parameter.
    /// </summary>
    public float curTimeHand = 0f;
    private bool isHandTouchStart = false;
    public float changeHandTime = 1f;

    public float showHandDelayTime = 1.5f;
    /// <summary>
    /// Restarts the fly-in from the spline start and refreshes the currency labels as the view
    /// appears.
    /// </summary>
    protected override void ShowTweenStart() {
        base.ShowTweenStart();
        cameraState = 0;
        InitCameraAni();
        ShowCurrency();

    }

    /// <summary>
    /// Only Back starts the fly-out here; a level click has already started it through hideTopBar.
    /// </summary>
    protected override void HideTween(){
        base.HideTween();
        if(clickType==LevelViewClickType.Back){
            cameraState = 2;
            InitCameraAni();
        }

    }
    /// <summary>
    /// A Start close has already called Loader.GotoGame in CloseView, so only the other close types
    /// return to SelectView.
    /// </summary>
    protected override void HideTweenEnd(){
		base.HideTweenEnd();
		HideItemIcon();
		if(clickType!=LevelViewClickType.Start){
        	UIManager.OpenView("SelectView","LevelView");
		}
        UIManager.CloseView("LevelView");
	}


	/// <summary>
	/// Runs every frame. An item 240 level above 1 shows only maxPhysical; otherwise a value of 100
	/// or more shows the full count with no timer, and lower values show the value plus a
	/// countdown, e.g. a = 125 gives 2 minutes 5 seconds.
	/// </summary>
	public void ShowPhysicalValueTime()
	{
		int a=PhysicalSystem.instance.GetPhysicalTimeForOne();
		if(DataItemCenter.GetItemLevel(240) > 1){
			timeObj.SetActive(false);
            tili.gameObject.SetActive(false);
            fullPhysical.gameObject.SetActive(false);
            maxPhysical.SetActive(true);
		}else{
            maxPhysical.SetActive(false);
			if(PhysicalSystem.instance.GetPhysicalValue() >= 100){
                int _pValue =PhysicalSystem.instance.GetPhysicalValue();
                timeObj.SetActive(false);

                tili.gameObject.SetActive(false);
                fullPhysical.gameObject.SetActive(true);
                fullPhysical.SetValue(_pValue);
			}else{
                tili.gameObject.SetActive(true);
                fullPhysical.gameObject.SetActive(false);
				timeObj.SetActive(true);
                int _pValue =PhysicalSystem.instance.GetPhysicalValue();
                tili.SetValue(_pValue);
				minute_Num.SetValue(a/60);
				second_Num.SetValue(a%60);
			}
		}
	}
	/// <summary>
	/// Routes the back action through OnClickBack so the click lock also applies to it.
	/// </summary>
	protected override void OnBack() {
		base.OnBack();
		OnClickBack();
	}

    public void ShowCurrencyPublic()
    {
        ShowCurrency();
    }
    void ShowCurrency()
    {
        diamond.SetValue(DataItemCenter.GetItemCount(1));
        money.SetValue(DataItemCenter.GetItemCount(2));
        star.SetValue(DataItemCenter.GetItemCount(804));
    }
	/// <summary>
	/// The event listener added here is removed in OnDestroy, so a destroyed view is no longer
	/// called back.
	/// </summary>
	void Awake(){
		instance=this;
        GameEventDispatcher.addListener("ItemCountChangeEvent", RefreshCurrencyLabel);

    }
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", RefreshCurrencyLabel);
    }
    /// <summary>
    /// Also refreshes the lottery badge, because its count is built from item counts 1, 2 and 803.
    /// </summary>
    void RefreshCurrencyLabel(object sender, GameEvent evt)
    {
        ShowCurrency();
        ShowLotteryCount();
    }

	public float showStarDelay = 0;
	/// <summary>
	/// Order matters: levelMax must be read before InitPassCup and InitSiteList, InitSiteList must
	/// fill itemSiteList and listSiteRight before InitBG, ShowInMiddle and SetRivalDefPos use them,
	/// and the camera is put at the spline start before the first frame.
	/// </summary>
	void Start() {
		clickType=LevelViewClickType.Push;

        levelMax = DataItemCenter.GetItemCount(1150);
		InitPassCup();

        SetupSpline();
        myCamera.position = spline.getPointAtTime(0);

		InitSiteList();
		InitRival();
		InitBG();

		ShowTweenInvoke();
		ShowInMiddle();

        SetRivalDefPos();
        scrollView.enabled=false;

        ShowLotteryCount();
        RefreshFirstGiftBtn();
	}

	/// <summary>
	/// The camera methods check cameraState themselves; the hand animates only after ShowHand has
	/// set isHandTouchStart.
	/// </summary>
	protected override void OnUpdate(){
        ShowPhysicalValueTime();
		UpdateItem();
		UpdateBG();
        CameraComeInAni();
        CameraGoOutAni();
        if (!isHandTouchStart)
            return;
        curTimeHand+=Time.deltaTime;
        ChangeHand(handSprite,ref curTimeHand,Vector3.zero);
	}

	/// <summary>
	/// None does nothing; Start also loads the game right away, while the hide tween runs.
	/// </summary>
	public void CloseView(LevelViewClickType type){
		clickType=type;
		if(clickType!=LevelViewClickType.None){
			HideTween();
			if(clickType==LevelViewClickType.Start){
				Loader.GotoGame();
			}
		}
	}

	/// <summary>
	/// The name reads inverted: it returns true when another action already holds the lock, so the
	/// caller should stop; otherwise it claims the lock for type and returns false.
	/// </summary>
	public bool IsNoneClick(LevelViewClickType type){
		if(clickType!=LevelViewClickType.None){
			return true;
		}
		clickType=type;
		return false;
	}

	/// <summary>
	/// Besides reversing the top bar tweens, this starts the camera fly-out from the spline end.
	/// </summary>
	void hideTopBar() {
        cameraState = 2;
        InitCameraAni();
		for (int i=0; i<topBar.Length; i++) {
			topBar[i].PlayReverse();
		}
	}

	void ShowInfoView() {
		infoViewGameObject.SetActive(true);
	}

	public void ShowTopBar() {
        cameraState = 0;
        InitCameraAni();
		for (int i=0; i<topBar.Length; i++) {
			topBar[i].PlayForward();
		}

	}

	/// <summary>
	/// Only levels up to levelMax + 1 can be opened; with levelMax 5, level 6 opens and level 7
	/// releases the lock and returns. A stored star value of -1 (no record) becomes 0, and the info
	/// view opens after spline.Duration seconds.
	/// </summary>
	public void OnClickLevel(int levelId){
		if(IsNoneClick(LevelViewClickType.Level))return;
		if(levelId>levelMax+1){
			clickType=LevelViewClickType.None;
			return;
		}

        HideHand();

		UILocalData.preStars=DataItemCenter.GetLevelStar(levelId);
		if(UILocalData.preStars==-1){
			UILocalData.preStars=0;
		}

		UILocalData.preGuanQia=levelId;
		hideTopBar();
		Invoke("ShowLevelViewInfo",spline.Duration);
	}
	/// <summary>
	/// Opens and fills the info view for UILocalData.preGuanQia, hides the level-max particle, then
	/// activates the view through ShowInfoView.
	/// </summary>
	public void ShowLevelViewInfo(){
		LevelInfoView _obj=UIManager.OpenView("LevelInfoView","LevelView").GetComponent<LevelInfoView>();
		infoViewGameObject=_obj.gameObject;
		_obj.InitInfo(UILocalData.preGuanQia);

		_obj.gameObject.SetActive(false);
        levelMaxParticle.SetActive(false);
		ShowInfoView();
	}

	public void OnClickBack() {
		if(IsNoneClick(LevelViewClickType.Back))return;
		CloseView(LevelViewClickType.Back);
	}

	void SetScrollBox(bool bln){
		scrollBoxObj.SetActive(bln);
	}

	/// <summary>
	/// Seeding levelViewStarId with levelMax means SetStarMovie does nothing on first entry. Map y
	/// values are shifted down by 360. dataLevelList must contain at least one row, since its last
	/// entry is read; e.g. with 30 sites and levelMax 40, levelMax becomes 29.
	/// </summary>
	void InitSiteList(){
		if(UILocalData.levelViewStarId<0){
			UILocalData.levelViewStarId=levelMax;
		}

		List<DataLevelVO> _list=DataCenter.dataLevelList;
		itemSiteList=new LevelViewItemSite[_list.Count];
		for (int i=0; i<itemSiteList.Length; i++) {
			itemSiteList[i]=new LevelViewItemSite();
			itemSiteList[i].levelId=_list[i].levelId;
			itemSiteList[i].point=new Vector3(_list[i].mapPointX,_list[i].mapPointY-360);
			itemSiteList[i].cupOpen=DataItemCenter.GetCupOpen(_list[i].levelId);
		}
		SetListSiteRight(itemSiteList[itemSiteList.Length-1].point);

        levelMaxParticle.SetActive(true);
        levelMax =Mathf.Min(levelMax, itemSiteList.Length-1);
        levelMaxParticle.transform.localPosition = itemSiteList[levelMax].point;
		
	}

    /// <summary>
    /// Called when the opening sequence ends: it enables dragging, releases the click lock and
    /// records that this levelMax has been seen.
    /// </summary>
    public void EndLevelViewPush()
    {
        scrollView.enabled = true;
        clickType = LevelViewClickType.None;
        if(IsEndLevelHand())
            ShowHand();
        DataItemCenter.SetFirstLevelView(levelMax);

    }

    public bool IsEndLevelHand()
    {
        return endLevelHand>levelMax;
    }

    /// <summary>
    /// An unknown levelId is ignored; otherwise the site is marked as having an open cup and a
    /// pooled cup item plays its move animation there.
    /// </summary>
    public void MoveCup(int levelId){
		LevelViewItemSite item=null;
		int ind=0;
		for (int i=0; i<itemSiteList.Length; i++) {
			if(itemSiteList[i].levelId==levelId){
				ind=i;
				item=itemSiteList[i];
				break;
			}
		}

		if(item==null)return;
		SetScrollBox(false);

		item.cupOpen=true;
		item.cupItem=GetCupItem(ind,levelId);
		item.cupItem.StartMove();

		SetScrollBox(true);
	}

	/// <summary>
	/// Opens the cup at vo.endLevel once levelMax exceeds vo.startLevel + 1; with startLevel 10,
	/// levelMax must be at least 12.
	/// </summary>
	void InitPassCup(){
		List<DataCupVO> _list=DataCenter.dataCupList;
		DataCupVO vo;
		for (int i=0; i<_list.Count; i++) {
			vo=_list[i];
			if(levelMax>vo.startLevel+1){
				if(!DataItemCenter.GetCupOpen(vo.endLevel)){
					DataItemCenter.SetCupOpen(vo.endLevel);
				}
				if(levelMax<vo.startLevel)return;
			}
		}
	}

	/// <summary>
	/// The stored rival level n is placed on site index n - 1.
	/// </summary>
	public void SetRivalDefPos()
    {
        RivalObj.transform.localPosition = GetNextLevelPositionRival(GetRivalLevel(defLevelRival));
        CheckRivalPositionIsUp();
    }
    public void InitRival()
    {
        curLevelIdRival = DataItemCenter.GetRivalLevel(defLevelRival);
        rivalIcon.spriteName = DataItemCenter.GetRivalName(RivalSpriteName);
    }
    public void TwMoveRival()
    {

        MoveRival(nextLevelRival);
    }
    /// <summary>
    /// Each call advances the rival at most one level and tweens it there; from level 3 to target
    /// 5, two calls move it to 4 and then 5, and a third call, when the levels match, continues the
    /// push. TwMoveRival repeats the call using the stored nextLevelRival.
    /// </summary>
    public void MoveRival(int levelId)
    {
        nextLevelRival = levelId;
        if (!CheckLevelRival(levelId))
        {
            curLevelIdRival++;
            CheckTweenRival(curLevelIdRival);
        }
        else
        {
            CheckRivalPositionIsUp();
            PushManager.NextPush();
        }


    }

    /// <summary>
    /// When the rival sits exactly on the levelMax site, its y is replaced by rivalUpValue.
    /// </summary>
    void CheckRivalPositionIsUp()
    {
        if (RivalObj.transform.localPosition == itemSiteList[levelMax].point)
        {

            Debug.LogError("i am in");
            RivalObj.transform.localPosition = new Vector3(RivalObj.transform.localPosition.x, rivalUpValue, RivalObj.transform.localPosition.z);
        }
    }
    public void SetRivalName(string rivalName)
    {
        DataItemCenter.SetRivalName(rivalName);
        rivalIcon.spriteName = rivalName;
    }
    public void SetRivalLevel(int levelId)
    {
        DataItemCenter.SetRivalLevel(levelId);
    }
    public int GetRivalLevel(int _defLevelId)
    {
        int _returnValue = DataItemCenter.GetRivalLevel(_defLevelId);
        return _returnValue;
    }
    bool CheckLevelRival(int _level)
    {
        if (curLevelIdRival == _level)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Level ids are 1-based here, so curLevel must be between 1 and itemSiteList.Length.
    /// </summary>
    Vector3 GetNextLevelPositionRival(int curLevel)
    {
        return itemSiteList[curLevel-1].point;
    }
    /// <summary>
    /// The tween starts from the rival's current position; ResetToBeginning makes replays start
    /// from the new from value.
    /// </summary>
    void CheckTweenRival(int _level)
    {

        twPosRival.from = RivalObj.transform.localPosition;
        twPosRival.to = GetNextLevelPositionRival(_level);
        twPosRival.ResetToBeginning();
        twPosRival.PlayForward();
    }


	/// <summary>
	/// Runs only between the end of the show tween and the start of the hide tween. A site is shown
	/// while its x plus the scroll x lies in -1000..2000; e.g. a site at 2500 with scroll x -600
	/// gives 1900 and is shown. Sites entering get pooled objects, and sites leaving give theirs
	/// back.
	/// </summary>
	void UpdateItem(){
		if(!isShowEnd||isHideStart){
			return;
		}

		rotIconCurr+= rotIconSpeed * Time.deltaTime;
		Quaternion rot = Quaternion.Euler(rotIconCurr);

		var curX=scrollView.transform.localPosition.x;
		LevelViewItemSite item;
		for (int i=0; i<itemSiteList.Length; i++) {
			item=itemSiteList[i];
			if(item.point.x+curX<-1000||item.point.x+curX>2000){
				if(item.isShow){
					SetScrollBox(false);
					ReturnItem(item.item);
					if(item.cupOpen){
						ReturnCupItem(item.cupItem);
					}
					item.isShow=false;
					HidePoint(item.pointList);
					SetScrollBox(true);
				}
			}else{
				if(!item.isShow){
					SetScrollBox(false);
					item.item=GetItem(i,item.levelId);
					if(item.cupOpen){
						item.cupItem=GetCupItem(i,item.levelId);
					}
					item.isShow=true;

					//show points
					if(i != 0){
                        // Dots leading to a reached level (index at most levelMax) are yellow, all
                        // others white.
                        Color tempColor=i<=levelMax?Color.yellow:Color.white;
						ShowPoint(item.pointList,itemSiteList[i-1].point,itemSiteList[i].point,tempColor);
					}

					SetScrollBox(true);
				}
                item.item.SetIconRotate(i <= levelMax, rot);
			}
		}
		SetStarMovie();
	}

    /// <summary>
    /// Sites that never became visible have no item, hence the check.
    /// </summary>
    void HideItemIcon()
    {
        for (int i=0; i<itemSiteList.Length; i++) {
			if(itemSiteList[i].item){
                itemSiteList[i].item.HideIcon();
			}
		}
    }

	/// <summary>
	/// levelId is 1-based and converted to an index. The offset moves the site onto showPoint: with
	/// showPoint x 0, site x 1500 and list x -200, mx is -1300 and the target is -1500, then
	/// clamped to minMove..maxMove. SpringPanel animates the list, and the coroutine waits for it
	/// to arrive.
	/// </summary>
	public void MoveList(int levelId){
		levelId--;
		minMove=(listSiteRight.localPosition.x-listSiteLeft.localPosition.x+listSiteRight.localPosition.x+400)*-1;
		float mx=(showPoint.localPosition.x-(itemSiteList[levelId].point.x+levelList.localPosition.x));
		Vector3 vec=levelList.localPosition+new Vector3(mx,0,0);
		vec=new Vector3(Mathf.Clamp(vec.x,minMove,maxMove),vec.y,vec.z);
		levelList.GetComponent<SpringPanel>().target=vec;
		levelList.GetComponent<SpringPanel>().strength=strength;
		levelList.GetComponent<SpringPanel>().enabled=true;
		StartCoroutine(CheckIsMoveEnd(vec));
	}
    /// <summary>
    /// Checks every 0.1 seconds for an exact position match, then continues the push sequence.
    /// </summary>
    IEnumerator CheckIsMoveEnd(Vector3 _pos)
    {
        while (scrollView.transform.localPosition != _pos)
        {
            yield return new WaitForSeconds(0.1f);
        }
        OnMoveListEnd();
        yield return 1;
    }
    public void OnMoveListEnd()
    {

        Debug.LogError("OnMoveListEnd");
        PushManager.NextPush();
    }

	/// <summary>
	/// Same centring as MoveList without a completion callback or strength change. It uses
	/// preGuanQia, or levelMax when that is -1, as a direct index, and reduces an out-of-range
	/// index by one.
	/// </summary>
	public void ShowInMiddle(){
		int levId=0;
        if (UILocalData.preGuanQia == -1)
            levId = levelMax;
        else
            levId = UILocalData.preGuanQia;
		if(levId>=itemSiteList.Length){
			levId--;
		}
		minMove=(listSiteRight.localPosition.x-listSiteLeft.localPosition.x+listSiteRight.localPosition.x+400)*-1;
		float mx=(showPoint.localPosition.x-(itemSiteList[levId].point.x+levelList.localPosition.x));
        Vector3 vec=levelList.localPosition+new Vector3(mx,0,0);
		vec=new Vector3(Mathf.Clamp(vec.x,minMove,maxMove),vec.y,vec.z);
		levelList.GetComponent<SpringPanel>().target=vec;
		levelList.GetComponent<SpringPanel>().enabled=true;
	}

	float GetListSiteWidth(){
		return listSiteRight.localPosition.x-listSiteLeft.localPosition.x;
	}
	/// <summary>
	/// Puts the right edge 400 units past the last site; InitBG and the minMove bound both depend
	/// on it.
	/// </summary>
	void SetListSiteRight(Vector3 vec){
		listSiteRight.localPosition=vec+new Vector3(400,0,0);
	}

	//item and itempool
	void ReturnItem(LevelViewItem item){
		item.HideStarMovie();
        itemPool.Add(item.gameObject);
		item.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reuses the most recently pooled object, or instantiates one under the scroll view. Transform
	/// and activity are reset because pooled objects keep their old state; indices below levelMax
	/// get levelTagMax.
	/// </summary>
	LevelViewItem GetItem(int ind,int levelId){
		GameObject _obj=null;
		LevelViewItem item=null;
		if(itemPool.Count>0){
			_obj=itemPool[itemPool.Count-1];
			itemPool.RemoveAt(itemPool.Count-1);
		}else{
			_obj=GameObject.Instantiate(itemPrefab) as GameObject;
			_obj.transform.parent=scrollView.transform;
		}
		_obj.transform.localPosition=itemSiteList[ind].point;
		_obj.transform.localScale = Vector3.one;
		_obj.transform.localRotation=Quaternion.identity;
		_obj.SetActive(true);
		item=_obj.GetComponent<LevelViewItem>();
        item.InitLevel(levelId,ind<levelMax ? levelTagMax : levelTagNormal,levelMax);
		return item;
	}

	//cupItem and cupitempool
	void ReturnCupItem(LevelViewCupItem item){
        cupItemPool.Add(item.gameObject);
		item.Hide();
		item.gameObject.SetActive(false);
	}
	/// <summary>
	/// Same pooling scheme as GetItem, for cup items; the cup name is set on every reuse.
	/// </summary>
	LevelViewCupItem GetCupItem(int ind,int levelId){
		GameObject _obj=null;
		LevelViewCupItem item=null;
		if(cupItemPool.Count>0){
			_obj=cupItemPool[cupItemPool.Count-1];
			cupItemPool.RemoveAt(cupItemPool.Count-1);
		}else{
			_obj=GameObject.Instantiate(cupItemPrefab) as GameObject;
			_obj.transform.parent=scrollView.transform;
		}
		_obj.transform.localPosition=itemSiteList[ind].point;
		_obj.transform.localScale = Vector3.one;
		_obj.transform.localRotation=Quaternion.identity;
		_obj.SetActive(true);
		item=_obj.GetComponent<LevelViewCupItem>();
		item.InitView(levelId);
        SetCupName(levelId, item);
		return item;
	}

    /// <summary>
    /// Looks up the cup data for the level and shows that cup's id-based name on the cup model.
    /// </summary>
    public void SetCupName(int _levelNum, LevelViewCupItem _obj)
    {
        DataCupVO _cupData = DataCenter.GetDataCupOfLevel(_levelNum);
        GameObject cupAni = _obj.ani.gameObject;
        cupAni.GetComponent<CupModel>().ShowCupName(_cupData.id);
    }
	//point and pointpool
	void ShowPoint(List<Transform> pointList,Vector3 vec1,Vector3 vec2,Color tempColor){

		starPointCutDistance=Mathf.Clamp(starPointCutDistance,0,0.5f);

		pointList.Add(GetPoint(Vector3.Lerp(vec1,vec2,0.5f),tempColor));
		pointList.Add(GetPoint(Vector3.Lerp(vec1,vec2,0.5f-starPointCutDistance),tempColor));
		pointList.Add(GetPoint(Vector3.Lerp(vec1,vec2,0.5f+starPointCutDistance),tempColor));
	}
	/// <summary>
	/// The list is cleared so the site can fill it again when it reappears.
	/// </summary>
	void HidePoint(List<Transform> pointList){
		for (int i=0; i<pointList.Count; i++) {
			ReturnPoint(pointList[i]);
		}
		pointList.Clear();
	}

	void ReturnPoint(Transform tr){
		pointPool.Add(tr);
		tr.gameObject.SetActive(false);
	}
	/// <summary>
	/// The color is set on every call because a pooled dot may still have the other color.
	/// </summary>
	Transform GetPoint(Vector3 vec,Color _color){
		Transform tr;
		if(pointPool.Count>0){
			tr=pointPool[pointPool.Count-1];
			pointPool.RemoveAt(pointPool.Count-1);
		}else{
			tr=(GameObject.Instantiate(pointPrefab) as GameObject).transform;
			tr.parent=scrollView.transform;
		}
		tr.GetComponent<UISprite>().color = _color;
		tr.localPosition=vec;
		tr.localScale=Vector3.one;
		tr.gameObject.SetActive(true);
		return tr;
	}

	//bg start
	void InitBG(){
		float fWidth=GetListSiteWidth()+400;
		for (int i=0; i<bgList.Length; i++) {
			bgList[i].moveScale=bgList[i].moveWidth/fWidth;
		}
	}
	/// <summary>
	/// Each layer follows the scroll at its own scale, held within -moveWidth..0; a scroll x of
	/// -2000 at scale 0.2 gives -400.
	/// </summary>
	void UpdateBG(){
		float mx=scrollView.transform.localPosition.x;
		Vector3 vec;
        for (int i=0; i<bgList.Length; i++) {
			vec=bgList[i].transform.localPosition;
			vec.x=Mathf.Clamp(mx*bgList[i].moveScale,-bgList[i].moveWidth,0);
			bgList[i].transform.localPosition=vec;
        }
	}
	//bg end

	public void SetStarMovie(){
		if(starMoviePlay){
			return;
		}

		if(UILocalData.levelViewStarId>=levelMax){
			return;
		}

		UILocalData.levelViewStarId=levelMax;
		for (int i=0; i<itemSiteList.Length; i++) {
			if(itemSiteList[i].levelId==levelMax){
				itemSiteList[i].item.SetStarMovie();
				starMoviePlay=true;
				break;
			}
		}
	}

    protected override void ShowTweenEnd()
    {
        base.ShowTweenEnd();
    }

    void SetupSpline()
    {
        spline.Setup(false);
    }


    /// <summary>
    /// Progress above 1 is held at 1, so the camera ends exactly on the spline's last point.
    /// </summary>
    void CameraMoveAni(float showTime)
    {
        if (showTime >= 1)
            showTime = 1;
        myCamera.position = spline.getPointAtTime(showTime);
        myCamera.rotation = spline.getQuaternion(showTime);
    }
    /// <summary>
    /// Advances while progress is at most 1; the first time it passes 1, the push sequence starts.
    /// </summary>
    void CameraComeInAni()
    {
        if (cameraState != 0)
            return;
        if (persentSpline <= 1)
        {
            CameraMoveAni(persentSpline);
            persentSpline += addPersent * Time.deltaTime;
        }
        if (isCameraJustIn && persentSpline>=1)
        {
            EventCameraIn();
        }

    }
    /// <summary>
    /// The push is first-in or every-in depending on whether this levelMax has been recorded by
    /// SetFirstLevelView.
    /// </summary>
    void EventCameraIn()
    {
        isCameraJustIn = false;
        
        print("levelMax "+levelMax);

        PushManager.StartPush(levelMax,DataPushGameSite.levelview, DataItemCenter.GetFirstLevelView(levelMax)? DataPushPlayTimesType.firstIn : DataPushPlayTimesType.everyIn);

    }

    /// <summary>
    /// Runs the spline backwards until progress drops below 0.
    /// </summary>
    void CameraGoOutAni()
    {

        if(cameraState != 2)
            return;
        if (persentSpline >= 0)
        {
            CameraMoveAni(persentSpline);
            persentSpline -= addPersent * Time.deltaTime;
        }
    }

    /// <summary>
    /// Resets progress to the start of the chosen direction: 0 for the fly-in, 1 for the fly-out.
    /// </summary>
    public void InitCameraAni()
    {
        switch (cameraState)
        {
            case 0:
                persentSpline = 0;
                break;
            case 2:
                persentSpline = 1;
                break;
            default:
                break;
        }
    }

    public void OpenShop()
    {

        if (IsNoneClick(LevelViewClickType.Push))
            return;
        UIManager.OpenView("ShopView", "LevelView");
    }
    public void OnClickPhysic()
    {

        if (IsNoneClick(LevelViewClickType.Push))
            return;
        UIManager.OpenView(PhysicPackageView.PhysicalView, "ShopView");
        PhysicPackageView.instance.Refresh(240, PushType.physicPush);
    }

    public void ShowDontOpenPanel()
    {
        UIManager.OpenView("DontOpenView", "LevelView");


    }

    //hand start

    void ChangeHand(UISprite _handSprite, ref float _curTime, Vector3 position)
    {
        // The swap interval is TalkSystem.touchTime when it is positive, otherwise changeHandTime;
        // when the time equals touchTime exactly, the changeHandTime check decides. With touchTime
        // 0 and changeHandTime 1, the sprite swaps once per second.
        if (TalkSystem.instance.touchTime>0 && _curTime>TalkSystem.instance.touchTime)
        {
        }
        else if(TalkSystem.instance.touchTime>0&&_curTime<TalkSystem.instance.touchTime)
            return;
        else if(_curTime < changeHandTime)
            return;

        if (_handSprite.spriteName == upHand)
        {
            _handSprite.spriteName = downHand;
        }
        else
        {
            _handSprite.spriteName = upHand;
        }
        _curTime = 0;

        handSprite.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the hand, re-shows the level-max particle and starts the swap timer in OnUpdate.
    /// </summary>
    public void ShowHand()
    {
        handSprite.transform.parent.gameObject.SetActive(true);
        levelMaxParticle.SetActive(true);
        isHandTouchStart = true;
    }
    /// <summary>
    /// Resetting curTimeHand means the next ShowHand waits a full interval before the first swap.
    /// </summary>
    public void HideHand()
    {
        handSprite.transform.parent.gameObject.SetActive(false);
        isHandTouchStart = false;
        curTimeHand = 0;
        levelMaxParticle.SetActive(false);
    }
    public void ShowHandDelay()
    {
        Invoke("ShowHand",showHandDelayTime);
    }
    /// <summary>
    /// Built one axis at a time by the three setters below and applied by HandTouchCup.
    /// </summary>
    Vector3 handTouchPos = Vector3.zero;
    public void SethandTouchPosX(float _value)
    {
        handTouchPos = new Vector3(_value, handTouchPos.y, handTouchPos.z);
    }
    public void SetHandTouchPosY(float _value)
    {
        handTouchPos = new Vector3(handTouchPos.x, _value, handTouchPos.z);
    }

    public void SetHandTouchPosZ(float _value)
    {
        handTouchPos = new Vector3(handTouchPos.x, handTouchPos.y, _value);
    }

    public bool isCupCanTouch = false;
    public void HandTouchCup()
    {
        isCupCanTouch = true;
        SetHandFollowGameObject(handTouchPos);
        ShowHand();
    }
    /// <summary>
    /// Returns the hand to its origin, hides it and continues the push sequence.
    /// </summary>
    public void EndHandTouchCup()
    {
        isCupCanTouch = false;

        ResetHand();
        PushManager.NextPush();
    }



    public void SetHandFollowGameObject(Vector3 _pos)
    {
        handSprite.transform.parent.transform.localPosition = _pos;
    }

    public void ResetHand()
    {
        handSprite.transform.parent.transform.localPosition = Vector3.zero;
        HideHand();
    }
    //hand end

    public void OnClickActive_HuaFei(){
		// Like the other click handlers, this ignores the click while another action holds the
		// lock.
		if(IsNoneClick(LevelViewClickType.InActive))return;
		UIManager.OpenView("ActiveEnterView","SelectView");
    }
    public void OnClickVipButton()
    {
        if (IsNoneClick(LevelViewClickType.InActive)) return;
        instance.clickType = LevelViewClickType.InActive;
        UIManager.OpenView("VipView", "LevelView");
    }
    public void OnClickLottoryButton()
    {
        if(IsNoneClick(LevelViewClickType.InActive))return;
        UIManager.OpenView("LotteryView","LevelView");
        LotteryView.instance.SetFromPanel("None");
    }

    

    public void OnClickFirstGiftView()
    {
        if (IsNoneClick(LevelViewClickType.InActive)) return;
        UIManager.OpenView("FirstGiftView", "MenuView");
    }

    /// <summary>
    /// The button stays visible until the preference holds the exact string "true".
    /// </summary>
    public void RefreshFirstGiftBtn()
    {
        giftButton.SetActive(PlayerPrefs.GetString("isGetFirstVip","") != "true" );
    }

    public void ShowLotteryCount(){
        // "100" marks a missing preference; in that case the count comes from item 803, capped at
        // 3.
        int _todayCount = int.Parse(PlayerPrefs.GetString("can_vip_lottery_today", "100"));
        if (_todayCount == 100)
        {
            _todayCount = DataItemCenter.GetItemCount(803);
            _todayCount = Mathf.Min(3, _todayCount);
        }
        // One extra count per 2000 of item 2 and per 140 of item 1; e.g. 5000 and 300 with a today
        // count of 1 give 2 + 2 + 1 = 5.
        int _moneyCount = DataItemCenter.GetItemCount(2) / 2000;
        int _diamondCount = DataItemCenter.GetItemCount(1) / 140;
        int _totalCount = _moneyCount + _diamondCount + _todayCount;
        // A positive total shows the number, capped as "99+" above 99; zero shows the red point
        // instead.
        if (_totalCount > 0)
        {
            redPoint.SetActive(false);
            numObj.SetActive(true);
            if(_totalCount<=99)
                numLable.text = "" + _totalCount;
            else
                numLable.text = "99+";

        }
        else
        {
            redPoint.SetActive(true);
            numObj.SetActive(false);
        }
    }

    /// <summary>
    /// Badge and button references used by RefreshFirstGiftBtn and ShowLotteryCount.
    /// </summary>
    public GameObject giftButton;

    public UILabel numLable;
    public GameObject numObj;
    public GameObject redPoint;
}
