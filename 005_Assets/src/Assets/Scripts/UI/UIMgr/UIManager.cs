/*
 * Keeps a stack of open UI views built from named prefabs, placing each new view 100 depth units
 * above the last and keeping the alert panel above the top one. The static helpers reach the
 * single instance set in Awake, so they throw if no UIManager has woken yet. Escape sends a back
 * click to the topmost view, and Home quits the application. Alerts come from a pool that this
 * class feeds through CreatItem; the pool is wired up in Start, after the initial view opens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//--------------------------------------//
// UI管理容器
//--------------------------------------//
public class UIManager : MonoBehaviour,UIInf, IDortanorPoolCreat<AlertItem>
{
    /// <summary>
    /// Open views in opening order. The last entry is the topmost, and every lookup matches on the
    /// GameObject name.
    /// </summary>
    private List<GameObject> openList = new List<GameObject>();
    public bool isInitView = true;
    [HideInInspector]
    public Camera uiCamera;
    //视窗集合
    public string initView;                                 //初始时打开的物体
    public GameObject[] viewList;                           //载入的资源物体集合
    public static UIManager instance;
    private DortanorPoolEasy<AlertItem> alertPool = new DortanorPoolEasy<AlertItem>();
    public GameObject alertObj;
    public UIPanel alertPanel;
    void Awake()
    {
        instance = this;
        uiCamera = GetComponent<Camera>();
    }
    void Start()
    {
        AldeniaManager.instance.RegisterUIInf(this);
        if (isInitView && initView != null)
        {
            OpenViewSelf(initView, "None");
        }
        alertPool.SetPoolCreat(this);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameObject firstView = GetFirstView();
            if (firstView != null)
            {
                // Assumes the top view carries a BaseTweenView; without one, GetComponent returns
                // null and the next call throws.
                BaseTweenView view = firstView.GetComponent<BaseTweenView>();
                view.OnClickBack();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Home))
        {
            Application.Quit();
        }
    }
    //打开视图方式2
    public static GameObject OpenView(string nameStr, string fromView = "None")
    {
        return instance.OpenViewSelf(nameStr, fromView);
    }
    private GameObject OpenViewSelf(string nameStr, string fromView)
    {
        // Reopening a view that is already open returns the existing instance and leaves its depth
        // and fromView unchanged.
        GameObject go = FindOpenView(nameStr);
        if (go != null)
        {
            return go;
        }
        else
        {
            for (int i = 0; i < viewList.Length; i++)
            {
                if (viewList[i].name.Equals(nameStr))
                {
                    GameObject g = Instantiate(viewList[i]) as GameObject;
                    // Instantiate appends "(Clone)" to the name, so renaming back to nameStr is
                    // what lets FindOpenView, CheckOpenView and CloseView match the view later.
                    g.name = nameStr;
                    g.transform.parent = transform;
                    g.transform.localPosition = Vector3.zero;
                    g.transform.localRotation = Quaternion.identity;
                    g.transform.localScale = Vector3.one;
                    int depth = 0;
                    if (openList.Count > 0)
                    {
                        // Depth comes from the current top view's UIPanel, which that view must
                        // have: the first view gets 0, the next 100, then 200.
                        depth = openList[openList.Count - 1].GetComponent<UIPanel>().depth + 100;
                    }
                    BaseTweenView baseTweenView = g.GetComponent<BaseTweenView>();
                    if(baseTweenView)
                    {
                        baseTweenView.SetTweenViewInit(depth,fromView);
                    }
                    // Keeps alerts above the new view; a view at depth 100 puts the alert panel at
                    // 200.
                    if (alertPanel != null) alertPanel.depth = depth + 100;
                    openList.Add(g);
                    return g;
                }
            }
            // An unknown name logs and returns null, so callers of OpenView must handle null.
            Debug.Log("OpenView  " + nameStr + " , At 'viewList' Not Find");
            return null;
        }
    }
    //关闭视图
    public static void CloseView(string nameStr)
    {
        // Only the first view with a matching name is removed and destroyed; an unknown name does
        // nothing.
        List<GameObject> views = instance.openList;
        for (int i = 0; i < views.Count; i++)
        {
            if (views[i].name.Equals(nameStr))
            {
                GameObject obj = views[i];
                views.RemoveAt(i);
                Destroy(obj);
                break;
            }
        }
    }
    //查找当前已打开物体,如果存在则获取
    public static GameObject FindOpenView(string nameStr)
    {
        List<GameObject> gos = instance.openList;
        for (int i = 0; i < gos.Count; i++)
        {
            if (gos[i].name.Equals(nameStr))
            {
                return gos[i];
            }
        }
        return null;
    }
    //检查当前是否打开某个物体
    public static bool CheckOpenView(string nameStr)
    {
        List<GameObject> gos = instance.openList;
        for (int i = 0; i < gos.Count; i++)
        {
            if (gos[i].name.Equals(nameStr))
            {
                return true;
            }
        }
        return false;
    }
    //获取当前所开物体的第一物体（即最前面的一个界面物体）
    public static GameObject GetFirstView()
    {
        List<GameObject> gos = instance.openList;
        if (gos.Count > 0)
        {
            // The topmost view is the most recently opened one still in the list, not index 0.
            return gos[gos.Count - 1];
        }
        return null;
    }
    public static void ShowAlert(string alert)
    {
       

        // Unity's bool check on the instance skips the alert when no manager exists or it has been
        // destroyed.
        if (instance)
        {
            instance.ShowAlertTip(alert);
        }
    }
    public AlertItem CreatItem() 
    {
        return (Instantiate(alertObj) as GameObject).GetComponent<AlertItem>();
    }
    public void HideAlert(AlertItem item) 
    {
        // Returns the item to the pool and hides it; ShowAlertTip turns pooled items back on.
        alertPool.HideItem(item);
        item.gameObject.SetActive(false);
    }
    public void ShowAlertTip(string message)
    {
        // A reused item is reparented under alertPanel and reset to scale one at (0, -50) before
        // its text is set.
        AlertItem item = alertPool.ShowItem();
        item.gameObject.SetActive(true);
        Transform tr = item.transform;
        tr.parent = alertPanel.transform;
        tr.localScale = Vector3.one;
        tr.localPosition = new Vector3(0f, -50f);
        item.showTip(message);
        Debug.Log("----UI---- ShowAlertTip");
    }
    public void ShowPanel(string panelName, int depth = 0)
    {
        Debug.Log("----UI---- ShowPanel");
    }
    public GameObject getPanel(string panelName)
    {
        Debug.Log("----UI---- getPanel");
        return null;
    }

    //显示提示面板
    public void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "")
    {
        Debug.Log("----UI---- showNotePanel");
    }
    public void CallPush(string callType, string[] list)
    {
    }

    private void ViewControl(string nameStr, bool bln)
    {
        // Maps a visibility flag onto OpenView or CloseView, with "None" as the source view.
        if (bln)
        {
            OpenView(nameStr, "None");
        }
        else
        {
            CloseView(nameStr);
        }
    }

}
