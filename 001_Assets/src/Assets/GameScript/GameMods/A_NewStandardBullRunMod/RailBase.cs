using UnityEngine;

// 铁轨类物品的基类: 沿着 segment 里配置的路径 (SegmentItemReferenceRail.path) 铺开的 BaseItem.
// ItemFactory 创建后调用 InitRail 把路径交给铁轨; 编辑器里 DrawEditorRail 按同样的路径画出预览.
// 这里是两个钩子, 由子类 (RailNew, RailAutoRoad) 按自己的方式铺路径.
public abstract class RailBase : BaseItem
{
    // 物品放进赛道 (segment 加入当前路径) 时, 按配置的路径铺开铁轨
    public virtual void InitRail (SegmentItemReferenceRail itemReference)
    {
    }

    // 编辑器里预览配置的路径
    public virtual void DrawEditorRail (SegmentItemReferenceRail itemReference)
    {
    }
}
