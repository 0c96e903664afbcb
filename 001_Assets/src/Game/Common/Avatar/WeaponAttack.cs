/*
 * Plays one of three configured state names on the assigned Animator, for an attack's start, hit
 * and stop.
 */
using UnityEngine;

public class WeaponAttack : MonoBehaviour {
    public Animator anim;
    public string animStart;
    public string animHit;
    public string animStop;

    public void AnimStart(){
        PlayAnim(animStart);
    }
    public void AnimHit(){
        PlayAnim(animHit);
    }
    public void AnimStop(){
        PlayAnim(animStop);
    }

    void PlayAnim(string str){
        anim.Play(str);
    }
}
