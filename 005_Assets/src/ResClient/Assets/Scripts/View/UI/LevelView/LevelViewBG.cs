/*
 * Parallax layer data: inspector-set moveWidth, plus a moveScale that LevelView.InitBG computes.
 */
using UnityEngine;
using UnityEngine.UI;
using MovieClip;

public class LevelViewBG : MonoBehaviour {
	public float moveWidth=0;

	[HideInInspector]
	public float moveScale=0;
}
