/*
 * Same key prefix strings and type id 1 as Constance, exposed under names beginning with
 * SNOWBOARD.
 */
using UnityEngine;

public class ConstanceSnowBoard
{
    public const string SNOWBOARD_ID_PREFIX = "role_";
    public const string SNOWBOARD_LEVEL_PREFIX = "level_";//角色等级key前缀
    public const string SNOWBOARD_EXCLUSIVE_UPDATE = "exclusive_update";//角色专属升级key
    public const string SNOWBOARD_DEATH_TIMES = "role_death_times";//角色死亡次数

    public const int TYPE_SNOWBOARD = 1;//角色
}
