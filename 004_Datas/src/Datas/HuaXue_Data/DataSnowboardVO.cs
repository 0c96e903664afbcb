/*
 * Adds two integer ids to the base equipment entry, role and weapon, both read from XML
 * attributes.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 滑板
/// </summary>
public class DataSnowboardVO : DataEquipVO
{
	[XmlAttribute("role")]
	public int role = 0;
	
	[XmlAttribute("weapon")]
	public int weapon = 0;
}
