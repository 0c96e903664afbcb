/*
 * String key prefixes and a type id of 1 for role data, with the same values as the other
 * Constance classes.
 */
using UnityEngine;

public class Constance
{
    public const string ROLE_ID_PREFIX = "role_";
    public const string ROLE_LEVEL_PREFIX = "level_";//角色等级key前缀
    public const string ROLE_EXCLUSIVE_UPDATE = "exclusive_update";//角色专属升级key
    public const string ROLE_DEATH_TIMES = "role_death_times";//角色死亡次数

    public const int TYPE_ROLE = 1;//角色
}
