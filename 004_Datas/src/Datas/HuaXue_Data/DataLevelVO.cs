/*
 * Holds one level's settings read from XML attributes. The levelType and starType enums are read
 * from the attribute text by member name. StarValue parses the comma-separated starValue attribute
 * with DataVOUtil.GetIntArr on first use and caches the result.
 */
using UnityEngine;
using System.Xml.Serialization;

public class DataLevelVO
{
	[XmlAttribute("levelName")]
	public string levelName;

	[XmlAttribute("prefab")]
	public string prefab;
	
	[XmlAttribute("levelId")]
	public int levelId = 0;
	
	[XmlAttribute("levelType")]
	public LevelType levelType;
	
	[XmlAttribute("physical")]
		public int physical = 0;
	
	[XmlAttribute("levelRoundTotal")]
	public int levelRoundTotal;
	
	[XmlAttribute("starInfo")]
	public string starInfo;
	
	[XmlAttribute("starType")]
	public LevelStarType starType;
	
	[XmlAttribute("starValue")]
	public string tempStarValue;
	private int[] tempStarValueArr;
	public int[] StarValue()
	{
		// An empty cached array counts as no cache, so parsing runs again. If tempStarValue is
		// null or has a bad token, the call throws on each attempt.
		if(tempStarValueArr == null || tempStarValueArr.Length == 0)
		{
			tempStarValueArr = DataVOUtil.GetIntArr(tempStarValue);
		}
		return tempStarValueArr;
	}

    [XmlAttribute("skyInd")]
	public int skyInd;
	
	[XmlAttribute("mapPointX")]
	public int mapPointX;
	
	[XmlAttribute("mapPointY")]
	public int mapPointY;
}
