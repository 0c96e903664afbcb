using UnityEngine;

/// <summary>
/// CheckItemTag compares these values exactly against Item.tag, so case matters.
/// </summary>
public class DataItemTag
{
	/// <summary>
	/// 碎片
	/// </summary>
	public const string chip = "chip";
	/// <summary>
	/// 滑雪板
	/// </summary>
	public const string snowboard = "snowboard";
	/// <summary>
	/// 角色
	/// </summary>
	public  const string avatar = "avatar";
	public const string weapon = "weapon";
	
	/// <summary>
	/// 道具
	/// </summary>
	public const string money = "money";
	public const string game = "game";
	/// <summary>
	/// 关卡
	/// </summary>
	public const string level = "level";
}
