/*
 * Trophy node on the level map that remembers its level id and opens CupView for that level when
 * tapped. StartMove restarts the cup animation and then uses Invoke to show the landing particles
 * after ShowParticleDalayTime and trigger the next push after ShowPushDalayTime, 1 s and 2 s by
 * default.
 */
using UnityEngine;

public class LevelViewCupItem : MonoBehaviour {

	private int levelId;
    public Animator ani;

    
	/// <summary>
	/// 关卡选关界面里的 奖杯item，无论解锁与否，都缓存 
	/// </summary>
	/// <param name="levelIdVal">Level identifier value.</param>
	public void InitView(int levelIdVal){ 
		levelId = levelIdVal;
       
	}
    /// <summary>
    /// 取得奖杯id
    /// </summary>
    /// <returns></returns>
	public int GetLevelId() { 
		return levelId;
	}
    /// <summary>
    /// 弹出奖杯界面
    /// </summary>
    public void OnClickCup()
    {
		// Returns only when LevelView reports a click in progress and the cup is not touchable;
		// because of &&, IsNoneClick is called on every tap.
		if (LevelView.instance.IsNoneClick (LevelViewClickType.Push) && !LevelView.instance.isCupCanTouch){ 
			return;
		}
		// Stops a second CupView from opening over an existing one.
		if (CupView.instance != null){ 
			return;
		}
		GameObject view = UIManager.OpenView("CupView", "LevelView");
		view.GetComponent<CupView>().Initialization(levelId);

		print ("LevelViewCupItem "+levelId);
    }
    /// <summary>
    /// 开始播放奖杯动画
    /// </summary>
    public void StartMove()
    {
        CupModel.instance.StarPlayAnim(false);

        CupModel.instance.StarPlayAnim(true);
        // Invoke takes method names as strings, so renaming NextPush or ShowCupParticle stops
        // these calls without a compile error.
        Invoke("NextPush", ShowPushDalayTime);
        Invoke("ShowCupParticle", ShowParticleDalayTime);
    }
    /// <summary>
    /// 推送下一个
    /// </summary>
    public void NextPush()
    {
        PushManager.NextPush();
    }

    /// <summary>
    /// 显示奖杯落地特效
    /// </summary>
    public void ShowCupParticle()
    { 
        // Both the CupModel and its landing particle must exist before the particle is shown.
        if(ani.gameObject.GetComponent<CupModel>() != null)
        {
            if (ani.gameObject.GetComponent<CupModel>().cupDownParticle != null)
            { 
                ani.gameObject.GetComponent<CupModel>().ShowDownParticle();
            }
        }
    }
    /// <summary>
    /// 隐藏奖杯飞行粒子特效
    /// </summary>
    public void Hide()
    {
        ani.gameObject.GetComponent<CupModel>().HideParticle();
    }

    /// <summary>
    /// 几个奖杯错开飞行
    /// </summary>
    public int separateCount = 5;

    public float ShowParticleDalayTime = 1f;

    public float ShowPushDalayTime = 2f;
}
