/*
 * Debug IMGUI panel: a toggle button shows a paged column of up to five level buttons, and
 * pressing one stores that level number as the count of item 1150 through
 * DataItemCenter.SetItemCount. Every button shares one Rect sized in Start to 16% of the screen in
 * each dimension.
 */
using UnityEngine;

public class TempLevelGUI : MonoBehaviour
{
    private Rect btnRect = new Rect();
    private bool isShow = false;
    private int startLevel = 0;
    private int levelMax;
    // Use this for initialization
    void Start()
    {
        startLevel = 0;
        levelMax = DataCenter.dataLevelList.Count;
        btnRect.width = Screen.width * 0.16f;
        btnRect.height = Screen.height * 0.16f;
    }

    void OnGUI()
    {
        GuiShowBtn();
        if (isShow)
        {
            GUILevelBtn();
        }
    }

    private void GuiShowBtn()
    {
        btnRect.x = Screen.width * 0.6f - (btnRect.width * 2.8f);
        btnRect.y = 0;
        if (GUI.Button(btnRect, (isShow?"关闭": "开启") + "最大关卡"))
        {
            isShow = !isShow;
        }
    }

    private void GUILevelBtn()
    {
        btnRect.x = Screen.width * 0.6f - (btnRect.width * 1.7f);
        btnRect.y = 0;

        if (GUI.Button(btnRect, "上一页"))
        {
            startLevel = Mathf.Max(0, startLevel-5);
        }
        
        btnRect.x += btnRect.width * 1.1f;
        btnRect.y = 0;
        int curr = 0;
        for (int i = 0; i < 5; i++)
        {
            curr = startLevel + i;
            // Levels run from 0 through levelMax inclusive. With 12 levels, paging by 5 shows 0–4,
            // 5–9 and 10–12, and one more press of the next-page button shows only 12.
            if (curr <= levelMax)
            {
                if (i != 0)                { btnRect.y += btnRect.height * 1.1f;                }
                if (GUI.Button(btnRect, "开启关卡：" + curr))
                {
                    DataItemCenter.SetItemCount(1150, curr);
                }
            }
        }

        btnRect.x += btnRect.width * 1.1f;
        btnRect.y = 0;
        if (GUI.Button(btnRect, "下一页"))
        {
            startLevel = Mathf.Min(levelMax, startLevel + 5);
        }
    }
}
