/*
 * Field attribute that carries a factory type, default values used when creating empty objects,
 * and the inlineEditing and editable flags, which are both true by default.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field)]
public class DataSerializable : Attribute
{
    public Type factory;

    //用于创建空对象时传入初始值用
    public int defaultValueInt;
    public float defaultValueFloat;
    public string defaultValueString;
    public float defaultValueV1;
    public float defaultValueV2;
    public float defaultValueV3;

    //用于编辑状态控制
    public bool inlineEditing = true;
    public bool editable = true;
}
