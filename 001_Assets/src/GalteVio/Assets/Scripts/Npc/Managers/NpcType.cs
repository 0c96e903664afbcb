/// <summary>
/// NPC 种类 (NpcAvatar.npcType). NpcPool 按种类取 NPC, NPCNone 取 NPC0;
/// 关卡数据 (ItemNPC 的 randomNpcType "3,5,7") 直接写种类的数值.
/// </summary>
public enum NpcType
{
    // 没有指定种类
    NPCNone,
    none = NPCNone,
    NONE = NPCNone,
    NPC0,
    // 撞到后得钻石的 NPC
    NpcDiamond,
}
