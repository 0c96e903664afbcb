/*
 * Context-menu test hook: it sets level 1 of the Normal level type, opens the physical package
 * view, and pushes the chosen type and item at the start or the end depending on start.
 */
using UnityEngine;
public class PackageTest : MonoBehaviour {
    public int type = 0; 
    public int ItemID = 0;
    public bool start = false;
    [ContextMenu("显示界面")]
    public void ShowPageAtStar()
    {
        PortMgr.portGame.SetCurrLevel(LevelGameType.Normal, 1);
        UIManager.OpenView(PhysicPackageView.PhysicalView,"None");
        if (start)
        {
            PhysicPackageView.instance.PushAtStart(type, ItemID);
        }
        else
        {
            PhysicPackageView.instance.PushAtEnd(type, ItemID);
        }
    }
}
