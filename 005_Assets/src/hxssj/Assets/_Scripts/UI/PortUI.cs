using UnityEngine;

/// <summary>
/// 界面一方的接口实现, 场景中的界面对象 Awake 时交给 PortMgr
/// </summary>
public class PortUI : MonoBehaviour, IPortUI
{
    void Awake()
    {
        PortMgr.portUI = this;
    }

    public bool CheckItemIsOnTry(int itemId)
    {
        return TrySystem.instance.ContinueTry() && TrySystem.instance.GetTryItem() == itemId;
    }
}
