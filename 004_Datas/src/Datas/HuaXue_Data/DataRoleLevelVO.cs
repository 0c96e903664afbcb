/*
 * Adds role-specific values to the inherited equipment level attributes: a life value that
 * defaults to 1 and three float speed settings.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// 敌人角色属性
/// </summary>
public class DataRoleLevelVO : DataEquipLevelVO
{
	[XmlAttribute("life")]
	public int life = 1;
	
	/// <summary>
	/// The field names start with a capital letter, but the XML attributes must be lowercase as
	/// tagged.
	/// </summary>
	[XmlAttribute("speedVersusStartAdd")]
	public float SpeedVersusStartAdd = 0;
	
	[XmlAttribute("speedVersusStartTime")]
	public float SpeedVersusStartTime = 0;
	
	[XmlAttribute("speedVersusStartAcc")]
	public float SpeedVersusStartAcc = 0;
}
