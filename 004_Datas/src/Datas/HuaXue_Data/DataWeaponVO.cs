/*
 * Adds to the base equipment entry the integer ids role, snowboard and weaponBase, plus a
 * classLevel number, all read from XML attributes.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 武器
/// </summary>
public class DataWeaponVO : DataEquipVO
{
	[XmlAttribute("role")]
	public int role = 0;
	
	[XmlAttribute("snowboard")]
	public int snowboard = 0;

	[XmlAttribute("weaponBase")]
	public int weaponBase = 0;

	[XmlAttribute("classLevel")]
	public int classLevel = 0;
}
