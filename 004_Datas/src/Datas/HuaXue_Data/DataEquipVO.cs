/*
 * Describes one equipment entry read from XML attributes: display names, icon, prefab, ordering,
 * quality, five level ids and a fragment string. GetFragments parses the fragment string on first
 * call and caches the array, so later calls return the same array instance. The role, snowboard
 * and weapon types inherit from this class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class DataEquipVO
{
    [XmlAttribute("id")]
    public int id = 0;

    [XmlAttribute("name")]
    public string name = "";

    [XmlAttribute("icon")]
    public string icon = "";

    [XmlAttribute("prefab")]
    public string prefab = "";

    [XmlAttribute("order")]
    public int order = 0;
	
	[XmlAttribute("quality")]
	public int quality;
	
	[XmlAttribute("gift")]
	public string gift;
	
    /// <summary>
    /// These five ids point to level records by number; nothing here checks that those records
    /// exist.
    /// </summary>
    [XmlAttribute("level1Id")]
    public int level1Id = 0;

    [XmlAttribute("level2Id")]
    public int level2Id = 0;

    [XmlAttribute("level3Id")]
    public int level3Id = 0;

    [XmlAttribute("level4Id")]
    public int level4Id = 0;

    [XmlAttribute("level5Id")]
    public int level5Id = 0;
	
	[XmlAttribute("cornerSpriteName")]
	public string cornerSpriteName;
	
	[XmlAttribute("fragments")]
    public string fragmentStr;

	private int[] fragmentsList;
	
	public int[] GetFragments()
    {
		// A cached array is returned unchanged, even if fragmentStr has changed since it was
		// parsed.
		if(fragmentsList != null)
			return fragmentsList;
		
		List<int> li = new List<int>();
        // ',', '_' and ';' all act as separators, so "3,5_7" gives {3,5,7}. A null fragmentStr, or
        // an empty or non-numeric token, throws before the cache is set, so the next call tries
        // again.
        string[] fragstr = fragmentStr.Split(',', '_', ';');
        foreach (string s in fragstr)
        {
            li.Add(int.Parse(s));
        }
		
		fragmentsList = new int[li.Count];
		for(int i=0;i<li.Count;i++)
		{
			fragmentsList[i] = li[i];
		}
		return fragmentsList;
    }
}
