using System.Collections.Generic;
using UnityEngine;

// Pool of the lightning bolts of the lightning storm (WeatherLightning): poolSize bolts are made up front,
// GetLightning hands out a free one (null when all are out) and the bolt comes back by itself when its life ends.
// A bolt near the player lights the character up: its tint goes from characterBaseTint (the storm's colour,
// set by WeatherLightning) towards characterLitTint, the same way lava lights it.
public class LightningPool : MonoBehaviour
{
    public GameObject lightningPrefab;
    public int poolSize = 6;
    public float characterLightDistance = 30;
    public Color characterLitTint = Color.white;

    [HideInInspector]
    public Color characterBaseTint = Color.white;

    private static LightningPool instance;

    private List<Lightning> freeLightnings = new List<Lightning>();
    private List<Lightning> activeLightnings = new List<Lightning>();
    private bool characterLit;
    private bool filled;

    public static LightningPool Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(LightningPool)) as LightningPool;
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
        if (filled || lightningPrefab == null)
            return;

        filled = true;
        for (int i = 0; i < poolSize; i++)
        {
            GameObject go = (GameObject) Instantiate(lightningPrefab);
            go.transform.parent = transform;
            go.SetActive(false);
            freeLightnings.Add(go.GetComponent<Lightning>());
        }
    }

    public void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public GameObject GetLightning(float minLife, float maxLife)
    {
        Fill();

        if (freeLightnings.Count == 0)
            return null;

        Lightning lightning = freeLightnings[freeLightnings.Count - 1];
        freeLightnings.RemoveAt(freeLightnings.Count - 1);
        activeLightnings.Add(lightning);

        lightning.Strike(this, Random.Range(minLife, maxLife));
        lightning.gameObject.SetActive(true);
        return lightning.gameObject;
    }

    public void ReturnLightning(Lightning lightning)
    {
        if (activeLightnings.Remove(lightning))
        {
            lightning.gameObject.SetActive(false);
            freeLightnings.Add(lightning);
        }
    }

    public void ReturnAll()
    {
        for (int i = activeLightnings.Count - 1; i >= 0; i--)
            ReturnLightning(activeLightnings[i]);

        // the storm is over: the weather gives the scene its colours back
        characterLit = false;
    }

    public void Update()
    {
        if (PauseManager.Pause)
            return;

        if (activeLightnings.Count == 0 && !characterLit)
            return;

        PlayerAvatar avatar = CharHelper.GetAvatar();
        if (!avatar)
            return;

        float light = 0;
        for (int i = 0; i < activeLightnings.Count; i++)
        {
            float distance = Vector3.Distance(avatar.trans.position, activeLightnings[i].transform.position);
            light = Mathf.Max(light, 1 - distance / characterLightDistance);
        }

        if (light > 0)
        {
            LightingManager.Instance.TintCharacter(Color.Lerp(characterBaseTint, characterLitTint, light), 0);
            characterLit = true;
        }
        else if (characterLit)
        {
            LightingManager.Instance.TintCharacter(characterBaseTint, 0);
            characterLit = false;
        }
    }
}
