using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 简易对象池接口
/// </summary>
public class DortanorPoolEasy<T>
{
	/// <summary>
	/// 列表
	/// </summary>
	private List<T> list = new List<T>();
	private IDortanorPoolCreat<T> item;

	/// <summary>
	///	  得到
	/// </summary>
	public T ShowItem()
	{
		T itemTemp;
		// 列表中可以获取
		if(list.Count>0){
			// Takes from the end, so the most recently hidden item is handed out first.
			itemTemp = list[list.Count-1];
			list.RemoveAt(list.Count-1);
		}else{
			if(item==null){
				DortanorLog.Error("DortanorPoolEasy must SetPoolCreat()");
			}
			// 创建一个新的
			itemTemp=item.CreatItem();
		}
		
		return itemTemp;
	}
	/// <summary>
	///	  隐藏
	/// </summary>
	public void HideItem(T t)
	{
		// Items are stored as given, with no duplicate check.
		list.Add(t);
	}
	public void SetPoolCreat(IDortanorPoolCreat<T> itemVal){
		item=itemVal;
	}
}
