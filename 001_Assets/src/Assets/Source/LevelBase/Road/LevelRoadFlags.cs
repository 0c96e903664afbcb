/*
 * Inspector-editable road settings; roadLength divides travelled distance to get progress.
 */
using UnityEngine;

[System.Serializable]
public class LevelRoadFlags  {
	
	public int roadStartIndex = 0;
	public int nextRoundIndex = 0;
	
	public int roadLength = 100;
}
