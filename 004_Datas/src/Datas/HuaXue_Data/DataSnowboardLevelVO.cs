/*
 * Adds snowboard movement and rotation settings to the inherited equipment level attributes. All
 * are floats read from XML attributes and default to 0 when absent.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 滑板属性
/// </summary>
public class DataSnowboardLevelVO : DataEquipLevelVO
{
	[XmlAttribute("engineSpeedMul")]
	public float engineSpeedMul = 0;
	
	[XmlAttribute("engineAccMul")]
	public float engineAccMul = 0;
	
	/// <summary>
	/// Here too the field name is capitalized while the attribute stays lowercase. The XML must use
	/// the tagged name.
	/// </summary>
	[XmlAttribute("acceleration")]
	public float Acceleration = 0;
	
	[XmlAttribute("avatarSpeedMax")]
	public float avatarSpeedMax = 0;
	
	[XmlAttribute("avatarSpeedMin")]
	public float avatarSpeedMin = 0;
	
	[XmlAttribute("viewSpeedMax")]
	public float viewSpeedMax = 0;
	
	[XmlAttribute("inputRotationSpeed")]
	public float InputRotationSpeed = 0;
	
	[XmlAttribute("avatarRotationSpeed")]
	public float AvatarRotationSpeed = 0;
	
	[XmlAttribute("inputAvatarRotationSpeed")]
	public float InputAvatarRotationSpeed = 0;
	
	[XmlAttribute("maxAvatarFloorRotation")]
	public float MaxAvatarFloorRotation = 0;
	
	/// <summary>
	/// These two attribute names begin with a capital R, unlike the others, and must match that
	/// case in the XML.
	/// </summary>
	[XmlAttribute("RoadRotationSpeed0")]
	public float RoadRotationSpeed0 = 0;
	
	[XmlAttribute("RoadRotationSpeed1")]
	public float RoadRotationSpeed1 = 0;
	
	[XmlAttribute("colliderDistance")]
	public float colliderDistance = 0;
}
