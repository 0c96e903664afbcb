/*
 * Holds tag names as constants; each must match a tag defined in the project for tag comparisons
 * to succeed.
 */
using UnityEngine;

public class TagsConstants
{
	public const string Spear = "Spear";
	public const string Stake = "Stake";
	public const string Blood = "Blood";
	public const string Gore = "Gore";
	public const string FlatDamage = "FlatDamage";
	public const string Player = "Player";
	public const string Lightning = "Lightning";
	public const string NPC = "NPC";
}
