/*
 * Adds two integer ids to the base equipment entry, snowboard and weapon, both read from XML
 * attributes.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 角色
/// </summary>
public class DataRoleVO : DataEquipVO
{
	[XmlAttribute("snowboard")]
	public int snowboard = 0;

	[XmlAttribute("weapon")]
	public int weapon = 0;
}
