/*
 * Exposes a public Animator field and returns it through GetAni.
 */
using UnityEngine;

public class UIModelAnimator : MonoBehaviour
{
	public Animator ani;
	public Animator GetAni(){
		return ani ;	
	}

}
