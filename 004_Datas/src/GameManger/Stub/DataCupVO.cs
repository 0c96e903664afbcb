/*
 * Cup table row; DataCenter.GetDataCupOfLevel matches levels against its endLevel.
 */
using UnityEngine;

public class DataCupVO 
{
    public int id = 0;
    public string name = "奖杯";
    public int startLevel = 1;
    public int endLevel = 5;
    public int cup1 = 1;
    public int cup2 = 1;
    public int cup3 = 1;
}
