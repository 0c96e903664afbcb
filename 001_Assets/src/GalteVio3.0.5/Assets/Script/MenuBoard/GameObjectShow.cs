/*
 * Toggles a list of objects and relays menu actions to MainMenuPlayer.instance, turning int
 * arguments into bools.
 */
using UnityEngine;
using Common.Player;

public class GameObjectShow : MonoBehaviour
{


    public GameObject[] showList;

    public void Show(bool bl)
    {

        if (showList.Length > 0)
        {

            // Every listed object gets the same state; an empty array changes nothing.
            for (int i = 0; i < showList.Length; i++)
            {

                showList[i].SetActive(bl);
            }
        }
    }

    public void AfterPlugSlideBoard()
    {
        MainMenuPlayer.instance.PlayeDown();
        SetSlideBoardChangeState(1);
    }

    public void ChangeSlideBoard()
    {
        MainMenuPlayer.instance.ChangeSlideBoard(-1);
        SetSlideBoardChangeState(0);
    }

    public void SetSlideBoardChangeState(int index = 0)
    {
        bool bl;
        // Only 1 maps to false; the default 0 and any other value map to true, so
        // AfterPlugSlideBoard passes false and ChangeSlideBoard passes true.
        if (index == 1)
            bl = false;
        else
            bl = true;

        MainMenuPlayer.instance.SetSlideBoardChangeState(bl);
    }


    /// <summary>
    /// 挖出武器是 显示第一个武器的动画
    /// </summary>
    public void ResetWeapon()
    {

        MainMenuPlayer.instance.ResetWeapon();

    }

    public void DestroyWeapon()
    {
        MainMenuPlayer.instance.DestroyWeapon(FromType.Anim);
    }

    public void AfterDigWeapon()
    {

        MainMenuPlayer.instance.ResetWeaponDetail();

    }

    public void ShowPlayerDuiZhang(int index)
    {
        // Only index 1 passes true.
        MainMenuPlayer.instance.ShowPlayerDuiZhang(index == 1 ? true : false);
    }

}
