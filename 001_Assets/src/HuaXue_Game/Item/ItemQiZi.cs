/*
 * Declares a BaseItem subclass that adds no members, so all of its behaviour comes from BaseItem.
 */
using UnityEngine;

public class ItemQiZi : BaseItem
{
}
