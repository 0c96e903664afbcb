using UnityEngine;

/// <summary>
/// 升级粒子效果脚本
/// </summary>

public class UpgradeParticleItem : MonoBehaviour {

    public float destoryTimePar = 2f;
    
   
    /// <summary>
    /// 物体显示时调用
    /// </summary>
    public void OnEnable()
    {
        StartToDestory();
        
    }

    /// <summary>
    /// 开始清理
    /// </summary>
    public void StartToDestory()
    {
        // Invoke finds DestoryPar by name, so renaming it silently stops cleanup; each enable
        // schedules one destroy.
        Invoke("DestoryPar", destoryTimePar);
    }

    /// <summary>
    /// 清理函数
    /// </summary>
   private void DestoryPar()
    {
                Destroy(gameObject);
    }


}
