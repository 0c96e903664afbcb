using UnityEngine;

// A lightning bolt that the lightning storm drops on the track. LightningPool hands it out with a life time;
// when the life is over the bolt goes back to the pool. With move set it creeps on the horizontal plane
// towards the player at moveSpeed.
public class Lightning : MonoBehaviour
{
    [HideInInspector]
    public bool move;
    [HideInInspector]
    public float moveSpeed;

    private LightningPool pool;
    private float life;
    private Transform trans;

    // called by LightningPool when it hands the bolt out
    public void Strike(LightningPool pool, float life)
    {
        trans = transform;
        this.pool = pool;
        this.life = life;
        move = false;
        moveSpeed = 0;
    }

    public void Update()
    {
        if (PauseManager.Pause)
            return;

        life -= Time.deltaTime;
        if (life <= 0)
        {
            pool.ReturnLightning(this);
            return;
        }

        if (move)
        {
            PlayerAvatar avatar = CharHelper.GetAvatar();
            if (avatar)
            {
                Vector3 target = avatar.trans.position;
                target.y = trans.position.y;
                trans.position = Vector3.MoveTowards(trans.position, target, moveSpeed * Time.deltaTime);
            }
        }
    }
}
