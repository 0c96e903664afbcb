using UnityEngine;

/// <summary>
/// 物品NPC结局时播放的音效: 被玩家撞倒 (滑铲或高跳撞上) 用和撞到NPC同样的声音.
/// </summary>
public static class SequenceHelper
{
	public const SndIdInGame DeadWithNetLose = SndIdInGame.HIT_NPC_01;
}
