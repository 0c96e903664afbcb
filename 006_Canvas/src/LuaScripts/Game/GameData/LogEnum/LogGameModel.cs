/*
 * Game modes for logging; members take implicit values 0 through 3 in order.
 */
using UnityEngine;


//模式
public enum LogGameModel
{
	主界面 ,
	
	无尽模式 ,
	
	冒险模式 ,
	
	竞技场模式 ,
	
}
