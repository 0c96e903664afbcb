/*
 * Renders an integer, optionally with surrounding text, as a row of sprites, one per character,
 * cloned from the first child sprite. Awake reads that child to get the sprite-name prefix and the
 * character width. SetValue skips the redraw when the number is unchanged. SetString grows or
 * shrinks the sprite list to the string length and lays the sprites out by the chosen alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UINum : MonoBehaviour
{    
    string fontTag="";
    public UIAlign align;
    /// <summary>
    /// Last number drawn; it starts at -1, so a first SetValue(-1) draws nothing.
    /// </summary>
    int value=-1;

    List<UISprite> list;
    int singleWidth;
    public int gap;

    void Awake()
    {
        list = new List<UISprite>();
        foreach(Transform tr in this.transform)
        {
            UISprite sprite = tr.GetComponent<UISprite>();
            fontTag = sprite.spriteName;
            // Drops the last character of the template's sprite name; for example, "num_7" gives
            // the prefix "num_", and each character is appended to that prefix.
            fontTag = fontTag.Substring(0, fontTag.Length - 1);
            singleWidth = sprite.width;
            list.Add(sprite);
            break;
        }
    }
    public void SetValue(int num)
    {
        if (value == num) return;
        value = num;
        SetString(num.ToString());
    }
    public void SetValue(string fontTagVal, int num)
    {
        fontTag = fontTagVal;
        SetValue(num);
    }

    public void SetValue(string strFornt,int num,string str) 
    {
        if (value == num) return;
        value = num;
        SetString(strFornt+num.ToString()+str);
    }
    public void SetValue(string fontTagVal, string strFornt, int num, string str)
    {
        fontTag = fontTagVal;
        SetValue(strFornt, num, str);
    }


    private void SetString(string str)
    {
        if (list == null) return;
        int i;
        if (str.Length > list.Count)
        {
            i = list.Count;
            for (; i < str.Length; i++)
            {
                // New sprites are clones of list[0] that copy its scale and rotation; their x
                // position is set in the layout loop below.
                list.Add((UISprite)Instantiate(list[0]));
                list[i].transform.parent = this.transform;
                list[i].transform.localScale = list[0].transform.localScale;
                list[i].transform.localRotation = list[0].transform.localRotation;
                list[i].transform.localPosition = new Vector3();
            }
        }

        if (str.Length < list.Count)
        {
            while (str.Length < list.Count)
            {
                UISprite sprite = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                Destroy(sprite.gameObject);
            }
        }

        float x = 0;

        switch (align)
        {
            case UIAlign.LEFT:
                x = 0;
                break;
            case UIAlign.CENTRE:
                // Each character steps by singleWidth - gap. With width 20, gap 2 and three
                // characters the row spans 56, so centre alignment starts at -18 (sprites at -18,
                // 0, 18) and right alignment starts at -36 (last sprite at 0).
                x = (singleWidth * str.Length - (str.Length-1)*gap) * -0.5f+singleWidth * 0.5f;
                break;
            case UIAlign.RIGHT:
                x = (singleWidth * str.Length - (str.Length-1)*gap) * -1+singleWidth;
                break;
        }
        Vector3 pos;
        string temp="";
        for (i = 0; i < str.Length; i++)
        {
            temp = str.Substring(i,1);
            if (temp == "")
            {
                temp = "0";
            }
            pos = list[i].transform.localPosition;
            pos.x = x+(singleWidth-gap)*i;
            list[i].transform.localPosition = pos;
            // Each sprite name is the prefix plus one character, so every character drawn,
            // including prefix and suffix text, needs a matching sprite.
            list[i].spriteName = fontTag + temp;
        }
    }
}
