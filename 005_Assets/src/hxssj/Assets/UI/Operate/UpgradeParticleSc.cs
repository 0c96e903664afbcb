/*
 * Keeps one static reference to the scene's upgrade-effect holder and, on request, moves it to a
 * position chosen by the last selected panel, plays a pickup sound and spawns a copy of the
 * particle prefab under it. Awake stores the instance, so callers reach ShowParticle through
 * UpgradeParticle.instance. Each copy gets an UpgradeParticleItem carrying destoryTime, so it
 * removes itself after that many seconds.
 */
using UnityEngine;

/// <summary>
/// 升级粒子效果脚本
/// </summary>
public class UpgradeParticle : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        instance = this;
	
	}

    public static UpgradeParticle instance;
    public GameObject parPerfab;

    //在角色页显示时的位置
    public Vector3 RolePosition;
    //在板子页显示时的位置
    public Vector3 SnowboardPositon;
    //在滑雪装备页显示时的位置
    public Vector3 weaponPositon;

    public float destoryTime = 3f;
    public void ShowParticle()
    {
        //根据所选择的页面来设置升级粒子的位置
        switch (UILocalData.lastSelectPanel)
        {
            // Panel values other than 1, 2 or 3 leave the holder at its previous position.
            case 1:
                gameObject.transform.localPosition = RolePosition;
                break;
            case 2:
                gameObject.transform.localPosition = SnowboardPositon;
                break;
            case 3:
                gameObject.transform.localPosition = weaponPositon;
                break;
        }
		// 进游戏的时候
		if(OneKeyOverView.instance != null)
			PortMgr.portSound.PlayFx( SndIdInGame.get_goods );
		else
			PortMgr.portSound.PlayFx( SndIdMenu.get_goods );          
        gameObject.SetActive(true);
         GameObject go = (GameObject)Object.Instantiate(parPerfab);
         UpgradeParticleItem scriptPar = go.AddComponent<UpgradeParticleItem>();
         // Parenting happens first so the prefab's local position and scale below are applied
         // relative to this holder.
         go.transform.parent = transform;
         go.transform.localPosition = parPerfab.transform.localPosition;
         go.transform.localScale = parPerfab.transform.localScale;
         go.transform.rotation = parPerfab.transform.rotation;
         scriptPar.destoryTimePar = destoryTime;
         go.SetActive(true);
    }
}
