/*
 * Serializable pair of a reward kind and its count.
 */
using UnityEngine;

[System.Serializable]
public class ReWardKind  
{
	public RewardKindType kind;
	public int count;

}
