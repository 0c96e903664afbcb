using UnityEngine;

/// <summary>
/// 向大炸弹投掷包裹的NPC的动作脚本
/// </summary>
public class NpcBombAnimtion : MonoBehaviour
{
    private Animator anim;
    private NpcAvatarBombNpc npc;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
        // The Animator must be on a child of the NpcAvatarBombNpc object.
        npc = transform.parent.GetComponent<NpcAvatarBombNpc>();
        SetBomb(false);
	}

    /// <summary>
    /// 启动投掷动作
    /// </summary>
    public void StartCreatBomb()
    {
        SetBomb(true);
    }
	
    /// <summary>
    /// 动作结束时触发
    /// </summary>
    public void BombAnimEnd()
    {
        SetBomb(false);
        // Called when the throw action ends; clears Bomb, then lets the NPC drop its bomb.
        npc.BombAnimEnd();
    }

    private void SetBomb(bool bln)
    {
        anim.SetBool("Bomb", bln);
    }
}
