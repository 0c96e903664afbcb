/*
 * Spawns screen splatter sprites from the SplatPool pool and fades them out. Splat creates about
 * one and a half sprites per unit of force at random offsets within half a screen width, each
 * randomly rotated and fully opaque, and tracks them. Update lowers each sprite's alpha by
 * deltaTime / SplatDuration and recycles it to the pool at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Splatters : MonoBehaviour
{
    private static Splatters instance = null;

    public float SplatDuration = 2;
    private List<PoolGameObject> splatters = new List<PoolGameObject>();

    private Pool pool;
	// Use this for initialization
	void Awake ()
	{
	    instance = this;
	    pool = PoolManager.Instance.GetPool("SplatPool");
	}

    public static Splatters Instance
    {
        get { return instance; }
    }

    public void Splat(float force)
    {
        // The cast truncates, so force 3 gives 4 splats and force 0.5 gives none.
        int splats = (int)(force * 1.5f);

        for (int i = 0; i < splats; i++)
        {
            Vector3 locationWorld = UnityEngine.Random.insideUnitSphere * (Screen.width / 2f);
            // The scale is x + y over half the screen width, so it lies between about -1.41 and
            // 1.41 and can be zero or negative.
            float value = (locationWorld.x + locationWorld.y)*2/ Screen.width;

            Vector3 scale = Vector3.one * value;
            Quaternion qua = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward);
            scale.z = 1;

            locationWorld.z = 0;
            PoolGameObject pgo = pool.Create(locationWorld, scale);
            if (pgo != null)
            {
                pgo.transform.rotation = qua;
                pgo.transform.parent = this.transform;
                Color c = pgo.renderer.material.color;
                c.a = 1;
                pgo.renderer.material.color = c;
                splatters.Add(pgo);
            }
           
        }

    }

    void Update()
    {
        for (int i = 0; i < splatters.Count; i++)
        {
            PoolGameObject go = splatters[i];
            Color c = go.renderer.material.color;
            float alpha = c.a;
            alpha -= Time.deltaTime / SplatDuration;

            if (alpha < 0)
            {
                alpha = 0;
            }
            c.a=alpha;

            go.renderer.material.color = c;

            if (alpha == 0)
            {
                go.Recycle();
                splatters.RemoveAt(i);
                if (i > 0)
                    i--;
            }
        }
    }
}
