/*
 * Shows a tip on this object's UILabel. showTip stores the text and starts the startAnim
 * coroutine. The coroutine slides the label up and fades it in over 0.3 s, holds it for 1.5 s,
 * then slides it further and fades it out. After that it calls UIManager.instance.HideAlert to
 * remove it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlertItem : MonoBehaviour
{
    private UILabel tipLabel = null;
    private string tipStr = "";

    private void Awake()
    {
        tipLabel = gameObject.GetComponent<UILabel>();
    }

    public void showTip(string tips)
    {
        tipStr = tips;
        StartCoroutine("startAnim");
    }

    IEnumerator startAnim()
    {
        tipLabel.text = tipStr;
        tipLabel.alpha = 0;
        tipLabel.transform.localPosition = new Vector3(0, 0, -500);

        TweenPosition.Begin(gameObject, 0.3f, new Vector3(0, 100, -500));
        TweenAlpha.Begin(gameObject, 0.3f, 1f);

        yield return new WaitForSeconds(1.5f);

        TweenPosition.Begin(gameObject, 0.3f, new Vector3(0, 300, -500));
        TweenAlpha.Begin(gameObject, 0.3f, 0);

        yield return new WaitForSeconds(0.3f);

        UIManager.instance.HideAlert(this);
    }
}
