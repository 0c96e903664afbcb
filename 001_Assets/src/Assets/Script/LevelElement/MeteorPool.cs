using System.Collections.Generic;
using UnityEngine;

// Pool of the meteors of the meteor shower (WeatherMeteorShower). meteorPrefabs holds one prefab per meteor type
// (0: meteor only, 1: leaves a meteor item, 2: leaves a meteor item that explodes when the player comes near);
// meteorsPerType of each are made up front. GetMeteor hands out a free one (null when all are flying) and the
// meteor comes back by itself once it has exploded.
public class MeteorPool : MonoBehaviour
{
    public GameObject[] meteorPrefabs = new GameObject[0];
    public int meteorsPerType = 4;

    private static MeteorPool instance;

    private List<Meteor>[] freeMeteors;

    public static MeteorPool Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(MeteorPool)) as MeteorPool;
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;
        Fill();
    }

    private void Fill()
    {
        if (freeMeteors != null || meteorPrefabs.Length == 0)
            return;

        freeMeteors = new List<Meteor>[meteorPrefabs.Length];
        for (int type = 0; type < meteorPrefabs.Length; type++)
        {
            freeMeteors[type] = new List<Meteor>();
            for (int i = 0; i < meteorsPerType; i++)
            {
                GameObject go = (GameObject) Instantiate(meteorPrefabs[type]);
                go.transform.parent = transform;
                go.SetActive(false);
                freeMeteors[type].Add(go.GetComponent<Meteor>());
            }
        }
    }

    public void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public GameObject GetMeteor(int type)
    {
        Fill();

        if (freeMeteors == null || type < 0 || type >= freeMeteors.Length || freeMeteors[type].Count == 0)
            return null;

        List<Meteor> free = freeMeteors[type];
        Meteor meteor = free[free.Count - 1];
        free.RemoveAt(free.Count - 1);

        meteor.Launch(this, type);
        meteor.gameObject.SetActive(true);
        return meteor.gameObject;
    }

    public void ReturnMeteor(Meteor meteor)
    {
        if (!meteor.gameObject.activeSelf)
            return;

        meteor.gameObject.SetActive(false);
        freeMeteors[meteor.Type].Add(meteor);
    }
}
