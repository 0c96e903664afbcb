/*
 * Opens a two-view overlay that highlights one button. The control view is opened first because
 * EmphasisView parents its button copy under newEmphasisView. While isShow is false and the
 * overlay exists, Update closes both views through End.
 */
using UnityEngine;

public class EmphasisControl : MonoBehaviour
{
    public static EmphasisControl instance;
    public GameObject emphasisViewPanel;
    public GameObject newEmphasisView;
    public bool isShow = false;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!isShow)
        {
            if (newEmphasisView != null)
            {
                End();
            }
        }
    }

    public void OpenEmphasisView(GameObject _wantButton, EmphasisView.wantFunction func)
    {
        isShow = true;
        GameObject _newEmphasisView = UIManager.OpenView("EmphasisControlView", "None");
        newEmphasisView = _newEmphasisView;
        UIManager.OpenView("EmphasisView", "None");
        EmphasisView.instance.ShowPrefab(_wantButton, func);
    }

    public void End()
    {
        UIManager.CloseView("EmphasisView");
        UIManager.CloseView("EmphasisControlView");
        // Clearing the reference stops Update from calling End again on the next frame.
        newEmphasisView = null;
    }
}
