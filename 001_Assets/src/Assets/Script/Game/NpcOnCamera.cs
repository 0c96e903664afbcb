/*
 * Keeps two reuse pools under a static instance set in Awake. One pool hands out TestTransPoolItem
 * slots, each holding a child made from trans; a slot is marked busy when given out and freed by
 * index through releaseTest. The other pool recycles NpcHitCamera objects: GetItem takes one from
 * the queue or instantiates itemParfab, places it and plays its hit, and ReturnItem deactivates it
 * and queues it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpcOnCamera : MonoBehaviour
{
    public NpcPath[] paths;
    public void ReturnItem(NpcHitCamera item)
    {
        itemPool.Enqueue(item);
        item.gameObject.SetActive(false);
    }

    public static NpcOnCamera instance;

    void Awake()
    {
        instance = this;
    }

    public GameObject trans;

    List<TestTransPoolItem> pool = new List<TestTransPoolItem>();

    public int leftCount = 0;

    public int rightCount = 0;

    public TestTransPoolItem getValiableTestTrans()
    {
        int count = pool.Count;
        for (int i = 0; i < count; i++)
        {
            if (pool[i].isTesting == false)
            {
                pool[i].isTesting = true;
                return pool[i];
            }
        }
        TestTransPoolItem item = new TestTransPoolItem();
        item.isTesting = true;
        // index equals the slot's list position, which releaseTest uses; slots are never removed,
        // so the index stays valid.
        item.index = pool.Count;
        item.trans = NGUITools.AddChild(gameObject, trans).transform;
        item.trans.localEulerAngles=new Vector3(0,-180,0);
        pool.Add(item);
        return item;
    }

    public void releaseTest(int index)
    {
        pool[index].isTesting = false;
    }

    public Queue<NpcHitCamera> itemPool = new Queue<NpcHitCamera>();

    public GameObject itemParfab;

    public NpcHitCamera GetItem(Vector3 pos)
    {
        NpcHitCamera item;
        if (itemPool.Count > 0)
        {
            item = itemPool.Dequeue();
            item.gameObject.SetActive(true);
        }
        else
        {
            item = (GameObject.Instantiate(itemParfab) as GameObject).GetComponent<NpcHitCamera>();
        }
        item.transform.position = pos;
        item.PlayHitCamera();
        return item;
    }
}

public class TestTransPoolItem
{

    public  int index;

    public Transform trans;

    public  bool isTesting;
}
