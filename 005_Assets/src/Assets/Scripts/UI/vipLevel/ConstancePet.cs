/*
 * Same key prefix strings and type id 1 as Constance, exposed under names beginning with PET.
 */
using UnityEngine;

public class ConstancePet
{
    public const string PET_ID_PREFIX = "role_";
    public const string PET_LEVEL_PREFIX = "level_";//角色等级key前缀
    public const string PET_EXCLUSIVE_UPDATE = "exclusive_update";//角色专属升级key
    public const string PET_DEATH_TIMES = "role_death_times";//角色死亡次数

    public const int TYPE_PET = 1;//角色
}
