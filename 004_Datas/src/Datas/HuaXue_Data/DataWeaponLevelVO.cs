/*
 * Adds attack, range and model placement values to the inherited equipment level attributes. Three
 * helper methods pack the position, scale and rotation floats into Unity Vector3 and Quaternion
 * values for placing the weapon model.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 攻击属性
/// </summary>
public class DataWeaponLevelVO : DataEquipLevelVO
{
    [XmlAttribute("attack")]
	public int attack = 0;
	
	[XmlAttribute("rangeW")]
	public float rangeW = 0;
	
	[XmlAttribute("rangeH")]
	public float rangeH = 0;
	
	[XmlAttribute("weaponPositionX")]
	public float weaponPositionX = 0;
	
	[XmlAttribute("weaponPositionY")]
	public float weaponPositionY = 0;
	
	[XmlAttribute("weaponPositionZ")]
	public float weaponPositionZ = 0;
	
	/// <summary>
	/// Scale defaults to 1 rather than 0, so a missing scale attribute leaves that axis unscaled
	/// instead of collapsing it.
	/// </summary>
	[XmlAttribute("weaponScaleX")]
	public float weaponScaleX = 1;
	
	[XmlAttribute("weaponScaleY")]
	public float weaponScaleY = 1;
	
	[XmlAttribute("weaponScaleZ")]
	public float weaponScaleZ = 1;
	
	[XmlAttribute("weaponRotateX")]
	public float weaponRotateX = 0;
	
	[XmlAttribute("weaponRotateY")]
	public float weaponRotateY = 0;
	
	[XmlAttribute("weaponRotateZ")]
	public float weaponRotateZ = 0;
	
	public Vector3 GetWeaponPosition()
	{
		return new Vector3(weaponPositionX,weaponPositionY,weaponPositionZ);
	}
	
	public Vector3 GetWeaponScale()
	{
		return new Vector3(weaponScaleX,weaponScaleY,weaponScaleZ);
	}
	
	public Quaternion GetWeaponRotate()
	{
		// Quaternion.Euler reads the three values as degrees around the X, Y and Z axes.
		return Quaternion.Euler(weaponRotateX,weaponRotateY,weaponRotateZ);
	}
}
