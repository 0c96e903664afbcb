/*
 * Same key prefix strings and type id 1 as Constance, exposed under names beginning with OTHER.
 */
using UnityEngine;

public class ConstanceOther
{
    public const string OTHER_ID_PREFIX = "role_";
    public const string OTHER_LEVEL_PREFIX = "level_";//角色等级key前缀
    public const string OTHER_EXCLUSIVE_UPDATE = "exclusive_update";//角色专属升级key
    public const string OTHER_DEATH_TIMES = "role_death_times";//角色死亡次数

    public const int TYPE_OTHER = 1;//角色
}
