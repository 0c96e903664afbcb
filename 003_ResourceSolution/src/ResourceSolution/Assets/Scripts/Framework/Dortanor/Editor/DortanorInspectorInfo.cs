/*
 * Field-only attribute carrying inspector display options: label, tag, method, table, table-title
 * flag and box style.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Field,Inherited=false,AllowMultiple=false)]
public class DortanorInspector : PropertyAttribute{
	public bool tableTitle=false;
	public string label="";
	public string tag="";
	public string method="";
	public string table="";
	public DortanorInspectorBox box=DortanorInspectorBox.None;
}
