/*
 * Declares an editor helper whose one public method returns without using either argument.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class DataSerializableBehaviorEditor
{

    public void UpdateEncodedDataThroughSerializedObject(UnityEngine.Object obj, string str)
    {
    }

}
