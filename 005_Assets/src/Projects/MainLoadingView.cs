/*
 * Fakes loading progress from elapsed time: Update advances proCount by proSpeed per second,
 * clamps it to 1 and lerps the bar width and the effect's x between the inspector bounds. Awake
 * shows a random tip, which needs a non-empty tipList.
 */
using UnityEngine;

public class MainLoadingView : MonoBehaviour {
	public UISprite bar;
	public Transform effect;
	public float barFrom;
	public float barTo;
	public float effectFrom;
	public float effectTo;
	public UILabel tipLab;
	public string[] tipList;

	float proCount= 0f;
	[DortanorInspector(label="进度条速度")]
	public float proSpeed = 0.3f;
    [DortanorInspector(label = "初始化进度条速度")]
    public float startupProSpeed = 0.2f;
	void Awake() {
		tipLab.text = tipList [Random.Range (0, tipList.Length)];
        InitPro();
    }

    void InitPro()
    {
        // Only when both level names are empty does the startup speed apply: 0.2 fills the bar in
        // 5 s instead of about 3.3 s at 0.3.
        if (Loader.GetLastLevel().Length == 0)
        {
            if (Loader.GetLevel().Length == 0)
            {
                proSpeed = startupProSpeed;
            }
        }
    }
	void Update() {
		proCount += proSpeed * Time.deltaTime;
		proCount = Mathf.Clamp01 (proCount);
		bar.width = Mathf.RoundToInt(Mathf.Lerp (barFrom, barTo, proCount));
		Vector3 pos = effect.localPosition;
		pos.x = Mathf.Lerp (effectFrom, effectTo, proCount);
		effect.localPosition = pos;
	}
}
