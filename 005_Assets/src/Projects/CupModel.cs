using UnityEngine;

/// <summary>
/// 关卡选关界面里奖杯的模型 (LevelViewCupItem.ani 所在的物体): 飞落动画, 飞行 / 落地特效, 奖杯名字图.
/// </summary>
public class CupModel : MonoBehaviour
{
    /// <summary>
    /// 最近显示出来的奖杯 (奖杯从池里取出或新建时由 OnEnable 设置, LevelView.MoveCup 随后播放它的动画)
    /// </summary>
    public static CupModel instance;

    public Animator ani;                    //飞落动画
    public GameObject cupFlyParticle;       //飞行中的粒子特效
    public GameObject cupDownParticle;      //落地特效
    public UISprite cupNameSprite;          //奖杯名字

    void Awake()
    {
        if (ani == null)
            ani = GetComponent<Animator>();
    }

    void OnEnable()
    {
        instance = this;
    }

    /// <summary>
    /// 开始 / 停止飞落动画: Animator 关掉再打开时从头播放
    /// </summary>
    public void StarPlayAnim(bool isPlay)
    {
        if (ani != null)
            ani.enabled = isPlay;
        if (cupFlyParticle != null)
            cupFlyParticle.SetActive(isPlay);
        if (isPlay && cupDownParticle != null)
            cupDownParticle.SetActive(false);
    }

    /// <summary>
    /// 奖杯落地: 收起飞行特效, 播放落地特效
    /// </summary>
    public void ShowDownParticle()
    {
        if (cupFlyParticle != null)
            cupFlyParticle.SetActive(false);
        cupDownParticle.SetActive(true);
        ParticleSystem particle = cupDownParticle.GetComponent<ParticleSystem>();
        if (particle != null)
            particle.Play();
    }

    /// <summary>
    /// 隐藏飞行和落地特效 (奖杯放回池里时)
    /// </summary>
    public void HideParticle()
    {
        if (cupFlyParticle != null)
            cupFlyParticle.SetActive(false);
        if (cupDownParticle != null)
            cupDownParticle.SetActive(false);
    }

    /// <summary>
    /// 显示奖杯名字 (图名 Cup_Word + 奖杯id)
    /// </summary>
    public void ShowCupName(int cupId)
    {
        cupNameSprite.spriteName = UILocalData.cupCardSpriteName + cupId;
    }
}
