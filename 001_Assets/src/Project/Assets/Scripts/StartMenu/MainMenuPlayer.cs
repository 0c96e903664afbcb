/*
 * Builds and drives the character shown on the main menu. Awake assembles the body and snowboard
 * from the saved player and snowboard ids. ChangePlayer, ChangeSnowboard, ChangeSlideBoard and
 * ResetWeapon later swap parts in place, and movieType records which change is on show. Through
 * the static instance, MovieChange calls PlayeDown at the end of a snowboard drop and other menu
 * scripts reach the character. The class also rolls the auto-select prompts and plays one menu
 * sound per character.
 */
using UnityEngine;
using System.Collections;
using System;
using HuaXue;
using GameData;
using GameEditor;
using System.Collections.Generic;

public class MainMenuPlayer : MonoBehaviour
{
    static public MainMenuPlayer instance;
    public float maxDisplacement = 3f;

    public float maxOffset = 1.5f;

    /// <summary>
    /// The current body; Rebuild destroys the previous one before taking the newly built body.
    /// </summary>
    [HideInInspector]
    public GameObject body = null;
    public GameObject backParticles;
    public GameObject frontParticles;
    public GameObject downParticles;

    public Transform snowBoardBone;
    public Transform changeBody;
    public Transform changeSnowboard;

    public MovieChange changeMovieBody;
    public MovieChange changeMovieSnowboard;

    public Transform bodyParent;
    public Animator playerAnim;
    public Transform snowboard;
    private Transform shadow;
    private Transform shadowFromPoint;
    /// <summary>
    /// Zero means no ray direction has been found yet, and the first successful probe in Update
    /// fixes it for later frames.
    /// </summary>
    private Vector3 shadowRayDir = Vector3.zero;
    /// <summary>
    /// Decides in Awake whether the role parameter is set, and in PlayeDown whether landing plays
    /// Role_0 and unlocks UI clicks.
    /// </summary>
    private MovieType movieType;
    private bool isMoveStop = false;
    /// <summary>
    /// The builder result from Rebuild; its body is reparented and its own GameObject destroyed,
    /// while the reference is kept for weaponParent.
    /// </summary>
    private PlayerDummy dummy;
    public int initSelectRoleId = -1;
    void Awake()
    {
        instance = this;

        // Particles are destroyed on low quality, and later code tests each reference before use,
        // so the effects are simply skipped.
        if (QualityManager.GetQuality() == Quality.LOW)
        {
            Destroy(backParticles);
            Destroy(frontParticles);
            Destroy(downParticles);
        }

        RandomPlayer();

        Rebuild(GameDataManager.getVali(G_DataType.SELECT_PLAYERID), GameDataManager.getVali(G_DataType.SELECT_SNOWBOARD));
        if (movieType == MovieType.Player || movieType == MovieType.None)
        {
            SetPlayerAction(GameDataManager.getVali(G_DataType.SELECT_PLAYERID));
        }
    }

    public void SetPlayAnimPanelIndex(int index)
    {
        playerAnim.SetInteger("panelIndex", index);
    }

    /// <summary>
    /// 0 means no tab was auto-selected; 1, 2 and 3 mark the player, snowboard and weapon tabs,
    /// which GetAutoSelectTab reads back.
    /// </summary>
    private int autoSelect = 0;
    public void SetRandomPlayerTab(string tabName)
    {
        print("SetRandomPlayerTab: " + tabName);
        // Cleared first so a skipped tab, a failed roll or an unmatched name all report 0.
        autoSelect = 0;
        if (tabName == "不选择")
            return;
        // Range(0, 100) returns 0 to 99, and the roll passes when it is at most the configured
        // rate, so a rate of 30 passes on 31 of 100 values.
        int getRate = UnityEngine.Random.Range(0, 100);
        if (getRate > DataItemCenter.GetAutoSelectPlayer())
        {
            return;
        }
        switch (tabName)
        {
            case "人物":
                autoSelect = 1;
                AutoSelectEquipUtil.instance.RandomSelectPlayer(false);
                break;
            case "滑板":
                autoSelect = 2;
                AutoSelectEquipUtil.instance.RandomSelectSnowboard(false);
                break;
            case "武器":
                autoSelect = 3;
                AutoSelectEquipUtil.instance.RandomSelectWeapon(false);
                break;
        }
    }

    private void RandomPlayer()
    {
        // No prompt is pushed unless item 1150 is held; after that, the same percentage roll
        // against GetAutoSelectTab decides.
        if (DataItemCenter.GetItemCount(1150) == 0)
            return;
        int getRate = UnityEngine.Random.Range(0, 100);
        if (getRate > DataItemCenter.GetAutoSelectTab())
        {
            return;
        }
        PortMgr.portUI.StartPushAutoSelect(LevelMgr.instance.GetLastLevelId());
    }

    public int GetAutoSelectTab()
    {
        return autoSelect;
    }

    /// <summary>
    /// Copies local position, scale and rotation from the marker MovieChange passes, so the values
    /// are only meaningful relative to downParticles' own parent.
    /// </summary>
    public void SetDownEffect(Transform tr)
    {
        if (downParticles)
        {
            downParticles.transform.localPosition = tr.localPosition;
            downParticles.transform.localScale = tr.localScale;
            downParticles.transform.localRotation = tr.localRotation;
        }
    }

    public void PlayeDown()
    {
        snowboard.parent = changeSnowboard;

        if (downParticles)
        {
            downParticles.SetActive(true);
        }
        // Only a snowboard change ends here with the Role_0 idle and re-enabled clicks; a role
        // change sets its own animation in RebuildPlayer.
        if (movieType == MovieType.Snowboard)
        {
            playerAnim.Play("Role_0");
            PortMgr.portUI.SetClickable(true);
        }
    }

    public void StartUIButton()
    {
        PortMgr.portUI.SetClickable(true);
    }

    private Transform weapon = null;

    private int curIndex = 0;

    /// <summary>
    /// 从动画调用的ResetWeapon
    /// </summary>
    public void ResetWeapon()
    {
        // Animation-event entry point that rebuilds only while panel index 1 is shown, keeping the
        // current curIndex.
        if(PortMgr.portUI.GetPanelIndex()==1)
            ResetWeaponDetail();
    }

    /// <summary>
    /// 重建武器
    /// </summary>
    /// <param name="index"></param>
    public void ResetWeapon(int index)
    {
        curIndex = index;
        ResetWeaponDetail();
        playerAnim.Play("DigWeapon");
    }

    public void ResetWeaponDetail()
    {
        movieType = MovieType.Weapon;
        // Any previous weapon is destroyed first, so building a new one never leaves the old one
        // attached.
        if (weapon != null)
        {
            Destroy(weapon.gameObject);
        }

        // An index of 0, the field's initial value, falls back to weapon 1100.
        if (curIndex == 0)
            curIndex = 1100;
        weapon = CharBuilder.Instance.BuildWeapon(curIndex, dummy.weaponParent);
    }

    /// <summary>
    /// 武器不存在时会自动销毁
    /// Anim也会调用,会有bug
    /// </summary>
    /// <param name="fromType"></param>
    public void DestroyWeapon(FromType fromType=FromType.Nomal)
    {
        if (weapon == null) return;
        // Animation calls only remove the weapon while panel index 1 is shown, and all other calls
        // remove it.
        if (fromType == FromType.Anim)
        {
            if (PortMgr.portUI.GetPanelIndex() == 1)
            {
                Destroy(weapon.gameObject);
            }
        }
        else
        {
            Destroy(weapon.gameObject);
        }
    }

    void Rebuild(int avatarId, int snowboardId)
    {
        print("__" + avatarId + "_" + snowboardId);
        // Ids of 0 or below, such as the -1 from RebuildPlayer, build the role alone. The existing
        // snowboard is then kept, because snowboard is only replaced when the dummy has one.
        if (snowboardId > 0)
        {
            dummy = CharBuilder.Instance.BuildMainMenuPlayer(((DataEquipVO)DataCenter.GetDataRole(avatarId)).prefab,((DataEquipVO)DataCenter.GetDataSnowboard(snowboardId)).prefab);
        }
        else
        {
            dummy = CharBuilder.Instance.BuildMainMenuPlayer(((DataEquipVO)DataCenter.GetDataRole(avatarId)).prefab);
        }
        Vector3 pos;
        Quaternion rot;
        Vector3 scl;
        pos = Vector3.zero;
        rot = Quaternion.identity;
        scl = Vector3.one;

        // The old body is destroyed before the new one takes its place, so the previous body does
        // not remain.
        if (body)
        {
            Destroy(body);
        }
        dummy.body.transform.parent = bodyParent;
        dummy.body.transform.localPosition = pos;
        dummy.body.transform.localRotation = rot;
        dummy.body.transform.localScale = scl;

        SetLayerRecursively(dummy.body.gameObject, LayerMask.NameToLayer("CharOverlay"));
        playerAnim = dummy.body.GetComponent<Animator>();
        // Adds GameObjectShow when it is missing, so ShowPlayerDuiZhang can find it on the body.
        if (!playerAnim.transform.gameObject.GetComponent<GameObjectShow>())
            playerAnim.transform.gameObject.AddComponent<GameObjectShow>();
        shadow = dummy.shadow.transform;
        shadowFromPoint = dummy.shadowFromPoint;
        if (dummy.snowboard)
        {
            snowboard = dummy.snowboard.transform;
        }

        // The trail particles move onto the new board and are re-enabled, and frontParticles also
        // sits 2.2 units ahead along the board's forward axis.
        if (backParticles && dummy.snowboard)
        {
            backParticles.transform.parent = dummy.snowboard.transform;
            backParticles.transform.localRotation = Quaternion.Euler(Vector3.right * 330 + Vector3.up * 180);
            backParticles.SetActive(true);
        }

        if (frontParticles && dummy.snowboard)
        {
            frontParticles.transform.parent = dummy.snowboard.transform;
            frontParticles.transform.localPosition = Vector3.forward * 2.2f;
            frontParticles.transform.localRotation = Quaternion.Euler(Vector3.right * 330 + Vector3.up * 180);
            frontParticles.SetActive(true);
        }


        body = dummy.body;
        Destroy(dummy.gameObject);
    }

    private void RebuildPlayer(int avatarId)
    {
        // Hides the landing effect and rebuilds without a board id. It then sets the role
        // parameter, the prop, the Role_<id> animation (id 101 plays Role_101) and the character's
        // sound.
        movieType = MovieType.Player;

        if (downParticles)
        {
            downParticles.SetActive(false);
        }
        Rebuild(avatarId, -1);

        SetPlayerAction(avatarId);
        ShowPlayerProp(avatarId);
        SetPlayerAnim("Role_" + avatarId);

        SetSound(avatarId);
    }

    public void SetSlideBoardChangeState(bool bl)
    {
        slideBoardChangabe = bl;
    }

    /// <summary>
    /// The last requested board id; ChangeSlideBoard() with no argument builds this one.
    /// </summary>
    private int rebuildSnowboardId = -1;
    /// <summary>
    /// When SetSlideBoardChangeState sets this, RebuildSnowboard swaps the board model at once
    /// instead of only remounting the current one.
    /// </summary>
    private bool slideBoardChangabe = false;
    private void RebuildSnowboard(int snowBoardId)
    {
        print("rebuildSnowboardId " + snowBoardId);
        rebuildSnowboardId = snowBoardId;

        movieType = MovieType.Snowboard;

        if (downParticles)
        {
            downParticles.SetActive(false);
        }

        // Restarts PlugSlideBoard from its first frame on layer 0, even if it is already playing.
        playerAnim.Play("PlugSlideBoard", 0, 0);
        snowBoardBone = FindChildRecursively(playerAnim.transform, "huaban_guge");

        snowboard.parent = snowBoardBone;
        snowboard.localPosition = Vector3.zero;
        // Mounting zeroes the local position, shifts 2 units along the board's negative local x,
        // then applies a fixed rotation and scale 99; ChangeSlideBoard repeats the same steps.
        snowboard.Translate(Vector3.right * 2f * -1, Space.Self);
        snowboard.localRotation = new Quaternion(0.5f, -0.5f, -0.5f, 0.5f);
        snowboard.localScale = Vector3.one * 99f;

        if (slideBoardChangabe)
            ChangeSlideBoard();
    }

    public void ChangeSlideBoard(int _snowBoardId = -1)
    {
        Vector3 initPos = Vector3.zero;
        Vector3 initScale = Vector3.zero;
        Quaternion initRot = new Quaternion(0, 0, 0, 0);
        Transform initParent = null;
        // With an id, the old board's parent, world position, rotation and local scale are saved
        // before it is destroyed, so the new board takes its place. With -1 the new board is
        // mounted on the bone instead.
        if (_snowBoardId != -1)
        {
            rebuildSnowboardId = _snowBoardId;
            initParent = snowboard.transform.parent;
            initPos = snowboard.transform.position;
            initRot = snowboard.transform.rotation;
            initScale = snowboard.transform.localScale;
        }
        Destroy(snowboard.gameObject);
        snowboard = CharBuilder.Instance.BuildSnowboard(rebuildSnowboardId).transform;
        // Destroy is deferred to the end of the frame, so removing the Particles children inside
        // this loop does not disturb the iteration.
        foreach (Transform child in snowboard)
        {
            if (child.name.IndexOf("Particles") != -1)
            {
                Destroy(child.gameObject);
            }
        }
        if (_snowBoardId == -1)
        {
            snowBoardBone = FindChildRecursively(playerAnim.transform, "huaban_guge");

            snowboard.parent = snowBoardBone;
            snowboard.localPosition = Vector3.zero;
            snowboard.Translate(Vector3.right * 2f * -1, Space.Self);
            snowboard.localRotation = new Quaternion(0.5f, -0.5f, -0.5f, 0.5f);
            snowboard.localScale = Vector3.one * 99f;
        }
        else
        {
            snowboard.parent = initParent;
            snowboard.position = initPos;
            snowboard.rotation = initRot;
            snowboard.localScale = initScale;
        }
        SetLayerRecursively(snowboard.gameObject, LayerMask.NameToLayer("CharOverlay"));
    }

    /// <summary>
    /// Searches depth-first: each direct child's name is tested before its subtree is searched and
    /// the first match is returned. tr itself is never tested, and null means no match.
    /// </summary>
    public Transform FindChildRecursively(Transform tr,string name)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            if (tr.GetChild(i).name==name)
            {
                return tr.GetChild(i);
            }
            Transform tran = FindChildRecursively(tr.GetChild(i), name);
            if (tran != null)
                return tran;
        }
        return null;
    }

    public void ChangePlayer(int avatarId)
    {
        RebuildPlayer(avatarId);
    }

    public void ChangeSnowboard(int snowboardId)
    {
        RebuildSnowboard(snowboardId);
    }

    void Update()
    {
        if (isMoveStop && body != null)
        {
            RaycastHit hitInfo;
            // The direction is probed once with a linecast from shadowFromPoint to the point
            // -body.up * 4. On a hit it becomes 16 units along the hit object's down axis.
            if (shadowRayDir == Vector3.zero)
            {
                if (Physics.Linecast(shadowFromPoint.position, -body.transform.up * 4f, out hitInfo))
                {
                    shadowRayDir = -hitInfo.transform.up * 16f;
                }
            }
            // Every frame the shadow is placed at the hit point and takes the hit object's
            // rotation; with no hit it stays where it was.
            if (Physics.Linecast(shadowFromPoint.position, shadowFromPoint.position + shadowRayDir, out hitInfo))
            {
                shadow.position = hitInfo.point;
                shadow.rotation = hitInfo.transform.rotation;
            }
            Debug.DrawLine(shadowFromPoint.position, shadowFromPoint.position + shadowRayDir, Color.red);
        }

    }

    public void HideParticles()
    {
        if (backParticles)
        {
            if (backParticles.activeSelf)
                backParticles.SetActive(false);
        }
        if (frontParticles)
        {
            if (frontParticles.activeSelf)
                frontParticles.SetActive(false);
        }
    }

    public void ShowParticles()
    {
        if (backParticles)
        {
            if (!backParticles.activeSelf)
                backParticles.SetActive(true);
        }
        if (frontParticles)
        {
            if (!frontParticles.activeSelf)
                frontParticles.SetActive(true);
        }
    }

    public void SetLayerRecursively(GameObject go, int layer)
    {
        if (!go)
            return;
        go.layer = layer;
        foreach(Transform child in go.transform)
            SetLayerRecursively(child.gameObject, layer);
    }
    public void StartEnter()
    {
        playerAnim.SetBool("brake", true);
    }
    public void SetPlayerAction(int avatarId)
    {
        playerAnim.SetInteger("role", avatarId);
    }

    public void SetPlayerAnim(string animName)
    {
        playerAnim.Play(animName);
    }
    void PlayRoleWait(int avatarId)
    {
        playerAnim.Play("Role_" + avatarId);
    }

    private SndIdMenu[] arr;
    void SetSound(int id)
    {
        if (arr == null)
        {
            arr = new SndIdMenu[5] { SndIdMenu.MENU_BOARD_COMMENT, SndIdMenu.MENU_MAGICHAT, SndIdMenu.MENU_GATLER, SndIdMenu.MENU_SNOW, SndIdMenu.MENU_SWORD };
        }
        SoundManager sndMgr = SoundManager.Instance;
        // Stops any of these five sounds that is still playing, so only the new one of them is
        // heard.
        for (int i = 0; i < arr.Length; i++)
        {
            if (sndMgr.IsPlayingFx(arr[i]))
            {
                sndMgr.StopFx(arr[i]);
            }
        }
        print("SetSound "+id);
        // Ids map by subtracting 100, so id 102 plays index 2, MENU_GATLER, and ids outside 100 to
        // 104 fall outside the array.
        sndMgr.PlayFx(arr[id - 100]);
    }

    public void SetSound()
    {
        SetSound(GameDataManager.getVali(G_DataType.SELECT_PLAYERID));
    }

    public void GotoStop()
    {
    }

    public void MovieStop()
    {
        // Enables the shadow updates in Update, hides the trails and shows the role prop, then
        // moves forward after one second.
        isMoveStop = true;
        HideParticles();
        ShowPlayerProp(GameDataManager.getVali(G_DataType.SELECT_PLAYERID));
        StartCoroutine(MoveFront(1f));
    }

    public IEnumerator MoveFront(float dur)
    {
        yield return new WaitForSeconds(dur);
        // The role id is read again after the wait, so a selection made during it is used.
        playerAnim.SetInteger("role", GameDataManager.getVali(G_DataType.SELECT_PLAYERID));
        if (PortMgr.portUI.SelectViewPanel() != 2) //shop未打开时，才进行动作
        {
            changeMovieBody.PlayMovie(MoveAxis.X, 2f);
            playerAnim.Play("MoveFront");
        }
    }

    public void MoveBack()
    {
        changeMovieBody.PlayMovie(MoveAxis.X, 0f);
        playerAnim.Play("MoveBack");
    }

    private void ShowPlayerProp(int avatarId)
    {
        // Only avatar 102 has a prop here, and other ids leave it as it is.
        if (avatarId == 102)
        {
            ShowPlayerDuiZhang(true);
        }
    }

    public void ShowPlayerDuiZhang(bool bl)
    {
        GameObjectShow obj = body.GetComponent<GameObjectShow>();
        if (obj != null)
        {
            obj.Show(bl);
        }
    }

    /// <summary>
    /// 普通动作时调用
    /// 不能用GameObject.Find("media1_model")  会找到CurLevelPlayer
    /// </summary>
    public void SnowboardMoveForward()
    {
        if (snowboard.gameObject.GetComponent<Animator>() == null) //animator丢失从3.3开始
        {
            snowboard.gameObject.AddComponent<Animator>();
            // The added Animator gets snowboardAniController, so the MoveForward state exists to
            // play.
            snowboard.gameObject.GetComponent<Animator>().runtimeAnimatorController = snowboardAniController;
        }
        snowboard.gameObject.GetComponent<Animator>().Play("MoveForward");
    }

    public void SnowboardMoveBackward()
    {
        if (snowboard.gameObject.GetComponent<Animator>() == null) //animator丢失从3.3开始
        {
            snowboard.gameObject.AddComponent<Animator>();
            snowboard.gameObject.GetComponent<Animator>().runtimeAnimatorController = snowboardAniController;
        }
        snowboard.gameObject.GetComponent<Animator>().Play("MoveBackward");
    }

    public RuntimeAnimatorController snowboardAniController;

}
