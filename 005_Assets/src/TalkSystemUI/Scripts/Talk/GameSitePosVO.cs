using UnityEngine;

//对话框在一个位置 (TalkPanel.panelPosition) 时各部件的摆放
[System.Serializable]
public class GameSitePosVO
{
    public Vector3 selfPosition;            //对话框的位置 (移入动画的终点)
    public Vector3 tweenStart;              //移入动画的起点
    public Vector3 namePos;                 //名字的位置
    public Vector3 trianglePos;             //小箭头的位置
    public TalkPanelAttVO[] buttonPos;      //按钮的位置 (按个数取一组)
    public TalkPanelAttVO[] spritePos;      //贴图的位置
    public TalkPanelAttVO[] lablePos;       //文字的位置
    public TalkPanelAttVO[] particlePos;    //粒子的位置
    public float buddleUpLength;            //气泡上下浮动的距离
    public float buddleUpDuation;           //气泡浮动一次的时间
}
