/*
 * Places a copy of a button on the emphasis overlay, blinks a pointer beside it, and runs a stored
 * callback when DoFunc is called. ShowPrefab arms the view by setting isReady. Update then drives
 * PointPointion every frame, and End destroys the copy and hides the pointer.
 */
using UnityEngine;

public class EmphasisView : BaseTweenView
{
    public static EmphasisView instance;
    public GameObject backGround;
    public GameObject wantButton;
    public UISprite pointUp;
    public UISprite pointDown;
    public UISprite curPoint;
    public bool isReady = false;
    public int times = 0;
    public int curTimes = 0;
    public float pointPointTime = 0f;
    public float curTime = 0f;

    public delegate void wantFunction();
    public wantFunction wantFunc;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }

    void Update()
    {
        if (!isReady) return;
        PointPointion(curPoint, curTime, times);
        curTime += Time.deltaTime;
    }

    public void ShowPointPoint(Vector3 _pointPosition)
    {
        curPoint.transform.parent.localPosition = _pointPosition;
        curTimes = 0;
        curTime = 0f;
        curPoint.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles the pointer between the up and down sprites each time the timer passes
    /// pointPointTime times the toggles done so far. After _times toggles it resets to up and
    /// restarts; e.g. pointPointTime 0.5 and times 4 toggle just after 0, 0.5, 1.0 and 1.5 seconds.
    /// </summary>
    public void PointPointion(UISprite _point, float _curTime, int _times)
    {
        if (curTimes < _times)
        {
            if (_curTime > pointPointTime * curTimes)
            {
                curTimes++;
                if (_point.spriteName == pointUp.spriteName)
                {
                    _point.spriteName = pointDown.spriteName;
                }
                else
                {
                    _point.spriteName = pointUp.spriteName;
                }
            }
        }
        else
        {
            curTime = 0f;
            curTimes = 0;
            _point.spriteName = pointUp.spriteName;
        }
    }


    public void ShowPrefab(GameObject _wantButton, wantFunction func)
    {
        GameObject _wantButtonItem = GameObject.Instantiate(_wantButton) as GameObject;
        // The copy first sits under the original with a zero local transform; moving it to the
        // overlay afterwards keeps its world position, so it stays over the original button.
        _wantButtonItem.transform.parent = _wantButton.transform;
        _wantButtonItem.transform.localScale = Vector3.one;
        _wantButtonItem.transform.localPosition = Vector3.zero;
        _wantButtonItem.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.wantButton= _wantButtonItem;
        this.wantFunc=func;
        isReady = true;
        wantButton.transform.parent = EmphasisControl.instance.newEmphasisView.transform;
        ShowPointPoint(_wantButton.transform.localPosition);
    }

    public void End()
    {
        Destroy(wantButton);
        isReady = false;
        curTimes = 0;
        curTime = 0f;
        curPoint.transform.parent.gameObject.SetActive(false);
    }

    public void DoFunc()
    {
        // The isReady guard makes repeat calls after End do nothing.
        if (!isReady) return;
        if (wantFunc != null) wantFunc();
        End();
    }
}
