/*
 * Holds one level of equipment stats that XmlSerializer reads from XML attributes. Each field is
 * bound to the attribute named in its tag, and a missing attribute leaves the default shown. The
 * role, snowboard and weapon level types inherit these fields and add their own.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 装备属性
/// </summary>
public class DataEquipLevelVO
{
    [XmlAttribute("id")]
    public int id = 0;

	[XmlAttribute("price")]
	public int price = 0;

    /// <summary>
    /// The attribute is named viewStarCount but fills the field starCount. The same happens for
    /// att1Count and Att2Count below.
    /// </summary>
    [XmlAttribute("viewStarCount")]
    public int starCount = 0;

    [XmlAttribute("viewAtt1CountShort")]
    public int viewAtt1CountShort = 0;

    [XmlAttribute("viewAtt1Count")]
    public int att1Count = 0;

    [XmlAttribute("viewAtt1Name")]
    public string viewAtt1Name = "";

    [XmlAttribute("viewAtt1NumReal")]
    public bool viewAtt1NumReal = false;

    [XmlAttribute("viewAtt1Num")]
    public int viewAtt1Num = 0;

    [XmlAttribute("viewAtt2CountShort")]
    public int viewAtt2CountShort = 0;

    [XmlAttribute("viewAtt2Count")]
    public int Att2Count = 0;

    [XmlAttribute("viewAtt2Name")]
    public string viewAtt2Name = "";

	/// <summary>
	/// The attribute name "viewAtt1NumRea2" must appear in the XML exactly as written, or this flag
	/// stays false.
	/// </summary>
	[XmlAttribute("viewAtt1NumRea2")]
	public bool viewAtt1NumReal2 = false;

	[XmlAttribute("viewAtt2Num")]
	public int viewAtt2Num = 0;

    [XmlAttribute("viewHasSkill")]
    public bool viewHasSkill = false;

    [XmlAttribute("viewSkillIcon")]
    public string viewSkillIcon = "";

    [XmlAttribute("viewSkillName")]
    public string viewSkillName = "";

    [XmlAttribute("viewSkillCD")]
    public int viewSkillCD = 0;

    [XmlAttribute("viewCompositeName")]
    public string viewCompositeName = "";

    [XmlAttribute("viewCompositeInfo")]
    public string viewCompositeInfo = "";

    /// <summary>
    /// This is the only float here. Attribute text with decimals parses into it, while the int
    /// fields above would fail on decimals.
    /// </summary>
    [XmlAttribute("skillCDAdd")]
    public float skillCDAdd = 0;
}
