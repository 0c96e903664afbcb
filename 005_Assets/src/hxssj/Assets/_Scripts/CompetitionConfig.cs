using System;

//竞赛参数实体类
[Serializable]
public class CompetitionConfig
{
    public int competition_id;			// 比赛id

    public string buystar_payid;			// 星数购买id

    public string freeitem_ids = "";		// 奖励物品ids

    /// <summary>
    /// Entries correspond by position to freeitem_ids; both default to empty strings.
    /// </summary>
    public string freeitem_needNums = "";		// 奖励物品ids对应的星级 
}
