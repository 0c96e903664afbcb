/*
 * Editor context-menu action that takes the first seven super lottery configs from the LotteryView
 * instance and writes them to a config file.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
public class LotteryConfigCreater : MonoBehaviour {

	//用来生成默认夺宝配置文件
	[ContextMenu("生成默认夺宝配置文件")]
	public void CreateLotteryConfig()
	{
		SuperLotteryConfig[] list = new SuperLotteryConfig[7];
		for(int i =0;i<list.Length;i++)
		{
			list[i] = LotteryView.instance.superLotteryConfig[i];
		}
		FileUtil.writeConfigToFile("LotteryConcig",list,false);
	}
}
