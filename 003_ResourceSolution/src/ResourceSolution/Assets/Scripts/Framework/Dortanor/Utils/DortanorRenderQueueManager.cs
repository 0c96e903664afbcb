/*
 * Gives each material name its own render queue above a base: the first request takes the base's
 * next number, and later requests for that name, whatever base, get the stored value.
 */
using System.Collections.Generic;

public class DortanorRenderQueueManager:DortanorInstanceEasy<DortanorRenderQueueManager>
{
    // 材料对应的queue
    Dictionary<string,int> renderQueueData  =new Dictionary<string, int>();
    //  每个基础值的队列数量
    Dictionary<int,int> queueCountData  =new Dictionary<int, int>();
    public void Clear(){
        renderQueueData.Clear();
        queueCountData.Clear();
    }

    int queueCount;
    int currQueue;
    public int GetQueue(int queueBaseValue,string materialName){
		if (!renderQueueData.TryGetValue (materialName,out currQueue)) {
			if(!queueCountData.TryGetValue(queueBaseValue,out queueCount)){
				queueCount=queueBaseValue;
				queueCountData.Add(queueBaseValue,queueCount);
			}
			// Base 3000: first name 3001, second 3002.
			queueCount++;
			currQueue=queueCount;
			queueCountData[queueBaseValue]=queueCount;
			renderQueueData.Add(materialName,currQueue);
		}
        return currQueue;
    }
}
