/*
 * Sets the skybox texture from the current level's skyInd at start, and copies followTr's rotation
 * to cameraTr every frame.
 */
using UnityEngine;

/// <summary>
/// 天空管理器
/// </summary>
public class SkyManage : MonoBehaviour
{
    #region field
    public static SkyManage instanc;
    public Material skyMaterial;
    public string[] skyImgList;

    //公告牌的摄像机 和 角色的摄像机一致
    public Transform cameraTr;
    public Transform followTr;
    #endregion

    #region method
    void Awake()
    {
        instanc = this;
    }

    // Use this for initialization
    void Start()
    {
        int skyInd = LevelMgr.instance.currLevelVO.skyInd;
        // Loads Resources/SkyBox/<name>. An out-of-range skyInd throws, and a missing asset leaves
        // mainTexture null.
        skyMaterial.mainTexture = Resources.Load<Texture2D>("SkyBox/" + this.skyImgList[skyInd]);
    }

    void LateUpdate()
    {
        cameraTr.rotation = followTr.rotation;
    }
    #endregion
}
