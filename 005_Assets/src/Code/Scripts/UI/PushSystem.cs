/*
 * Lazily created singleton that the push purchase views report to: a purchase ends the current
 * push chain through PushManager.EndPush, and a refusal moves on through PushManager.NextPush.
 */
using UnityEngine;

//--------------------------------------//
// 推送购买的结果: 推送打开的购买/升级/礼包界面 (PushPanel, OneKeyView, OneKeyOverView, LittleGiftView)
// 关闭时把结果交回推送; 买到了这一串推送就结束, 没买就接着推下一行
//--------------------------------------//
public class PushSystem
{
	private static PushSystem _instance = null;
	public static PushSystem instance{
		get{
			if( _instance == null){
				_instance = new PushSystem();
			}
			return _instance;
		}
	}

	//买到了
	public void SucceedToBuy(){
		Debug.Log("PushSystem SucceedToBuy");
		PushManager.EndPush();
	}

	//没有买
	public void FailToBuy(){
		Debug.Log("PushSystem FailToBuy");
		PushManager.NextPush();
	}
}
