/*
 * Pools floating text entries by template type. PlayMove pushes every entry still in playList up
 * by lineGap, takes a pooled or newly cloned entry, fills its widgets and adds it to playList.
 * Update moves each entry along moveCurve, fades it out, and puts finished entries in poolList for
 * reuse by the same type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 飘字 (连击、得分、扣血、击杀提示): 每次 PlayMove 从 type 对应的模板复制一条 (或从池里取),
/// 把传入的字按顺序填到模板里的控件上 (按层级顺序: UILabel 显示文字, UISprite 显示同名的图, 没传到的控件隐藏),
/// 从模板的位置沿 moveCurve 飘到 moveOffset 处, 后半段淡出, 播完放回池里.
/// 还在飘的旧字每来一条新字被往上顶 lineGap, 不会叠在一起.
/// </summary>
public class HowinFloatingManager : MonoBehaviour
{
	/// <summary>
	/// 每种类型一个模板 (场景里隐藏着), 复制出来的字放在模板旁边
	/// </summary>
	public GameObject[] itemTemplates;

	/// <summary>
	/// 飘一次的时间
	/// </summary>
	public float moveTime = 1f;

	/// <summary>
	/// 飘动的距离
	/// </summary>
	public Vector3 moveOffset = new Vector3(0f, 60f, 0f);

	public AnimationCurve moveCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

	/// <summary>
	/// 播到多少 (0~1) 开始淡出
	/// </summary>
	public float fadeStart = 0.5f;

	/// <summary>
	/// 新字出来时旧字往上顶的距离
	/// </summary>
	public float lineGap = 30f;

	private class FloatingItem
	{
		public int type;
		public GameObject obj;
		public UIWidget[] widgets;
		public Vector3 startPos;
		/// <summary>
		/// The push received from newer entries, reset to 0 when the entry is reused.
		/// </summary>
		public float lineOffset;
		public float timeCurr;
	}

	private List<FloatingItem> playList = new List<FloatingItem>();
	private List<FloatingItem> poolList = new List<FloatingItem>();

	/// <summary>
	/// 飘一条字
	/// </summary>
	/// <param name="type">模板类型</param>
	/// <param name="str">第一个控件的字</param>
	/// <param name="str1">第二个控件的字</param>
	/// <param name="str2">第三个控件的字</param>
	public void PlayMove(int type, string str, string str1 = null, string str2 = null)
	{
		for (int i = 0; i < playList.Count; i++)
		{
			playList[i].lineOffset += lineGap;
		}

		FloatingItem item = GetItem(type);
		string[] texts = new string[] { str, str1, str2 };
		// Widgets are matched to the three strings in hierarchy order, so a fourth widget, or any
		// widget whose string is null, is disabled.
		for (int i = 0; i < item.widgets.Length; i++)
		{
			string text = i < texts.Length ? texts[i] : null;
			UIWidget widget = item.widgets[i];
			widget.enabled = text != null;
			widget.alpha = 1f;
			if (text == null)
				continue;

			UILabel label = widget as UILabel;
			if (label != null)
				label.text = text;
			UISprite sprite = widget as UISprite;
			if (sprite != null)
				sprite.spriteName = text;
		}

		item.timeCurr = 0f;
		item.lineOffset = 0f;
		item.obj.transform.localPosition = item.startPos;
		item.obj.SetActive(true);
		playList.Add(item);
	}

	void Update()
	{
		// Walking backwards keeps the indexes valid when a finished entry is removed.
		for (int i = playList.Count - 1; i >= 0; i--)
		{
			FloatingItem item = playList[i];
			item.timeCurr = Mathf.Min(item.timeCurr + Time.deltaTime, moveTime);
			// A moveTime of zero or less gives t = 1, so the entry finishes on its first frame.
			float t = moveTime > 0f ? item.timeCurr / moveTime : 1f;

			item.obj.transform.localPosition = item.startPos + moveOffset * moveCurve.Evaluate(t) + new Vector3(0f, item.lineOffset, 0f);

			// With fadeStart 0.5, t = 0.75 gives alpha 1 - 0.25 / 0.5 = 0.5; a fadeStart of 1 or
			// more never fades.
			float alpha = t <= fadeStart ? 1f : 1f - (t - fadeStart) / (1f - fadeStart);
			for (int j = 0; j < item.widgets.Length; j++)
			{
				item.widgets[j].alpha = alpha;
			}

			if (t >= 1f)
			{
				item.obj.SetActive(false);
				playList.RemoveAt(i);
				poolList.Add(item);
			}
		}
	}

	private FloatingItem GetItem(int type)
	{
		// An out-of-range type falls back to the nearest template; for example, type 7 with three
		// templates uses template 2.
		type = Mathf.Clamp(type, 0, itemTemplates.Length - 1);
		for (int i = 0; i < poolList.Count; i++)
		{
			if (poolList[i].type == type)
			{
				FloatingItem pooled = poolList[i];
				poolList.RemoveAt(i);
				return pooled;
			}
		}

		GameObject template = itemTemplates[type];
		FloatingItem item = new FloatingItem();
		item.type = type;
		item.obj = Instantiate(template) as GameObject;
		// Setting the parent keeps the world position, so the template's local position, rotation
		// and scale are copied afterwards.
		item.obj.transform.parent = template.transform.parent;
		item.obj.transform.localPosition = template.transform.localPosition;
		item.obj.transform.localRotation = template.transform.localRotation;
		item.obj.transform.localScale = template.transform.localScale;
		item.startPos = template.transform.localPosition;
		// Inactive children are included, so widgets hidden in the template are still filled.
		item.widgets = item.obj.GetComponentsInChildren<UIWidget>(true);
		return item;
	}
}
