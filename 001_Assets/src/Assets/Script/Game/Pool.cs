using System.Collections.Generic;
using UnityEngine;

// A pool of size copies of one prefab, made up front. Create hands out a free copy at a position and scale
// (null when all are in use); the copy comes back with PoolGameObject.Recycle.
public class Pool : MonoBehaviour
{
    public PoolGameObject prefab;
    public int size = 20;

    private List<PoolGameObject> freeObjects;

    void Awake()
    {
        Fill();
    }

    private void Fill()
    {
        if (freeObjects != null || prefab == null)
            return;

        freeObjects = new List<PoolGameObject>(size);
        for (int i = 0; i < size; i++)
        {
            PoolGameObject pgo = (PoolGameObject) Instantiate(prefab);
            pgo.pool = this;
            pgo.transform.parent = transform;
            pgo.gameObject.SetActive(false);
            freeObjects.Add(pgo);
        }
    }

    public PoolGameObject Create(Vector3 position, Vector3 scale)
    {
        Fill();

        if (freeObjects == null || freeObjects.Count == 0)
            return null;

        PoolGameObject pgo = freeObjects[freeObjects.Count - 1];
        freeObjects.RemoveAt(freeObjects.Count - 1);

        pgo.transform.position = position;
        pgo.transform.localScale = scale;
        pgo.gameObject.SetActive(true);
        return pgo;
    }

    public void Recycle(PoolGameObject pgo)
    {
        if (freeObjects.Contains(pgo))
            return;

        pgo.gameObject.SetActive(false);
        pgo.transform.parent = transform;
        freeObjects.Add(pgo);
    }
}
