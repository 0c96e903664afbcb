/*
 * Tracks stamina as the count of the physical item and refills it lazily from real time. Every
 * read or use first runs Recover, which turns the seconds since the stored last-recovery ticks
 * into whole points. It moves the stored time forward only by the time those points used up. A
 * level above 1 on the same item skips deduction entirely.
 */
using UnityEngine;
using System;

/// <summary>
/// 体力系统: 体力是物品 240 的数量, 开关卡时扣 (DataLevelVO.physical).
/// 不满 maxPhysical 时每 timeForOne 秒恢复 1 点, 按真实时间算 (离开游戏也在恢复), 上次恢复的时刻记在
/// DataItemCenter 的 lastTimeForPhysical; 物品 240 的等级大于 1 是无限体力 (VIP3 / 购买), 不再扣.
/// </summary>
public class PhysicalSystem
{
    private static PhysicalSystem _instance;
    public static PhysicalSystem instance
    {
        get
        {
            if (_instance == null) _instance = new PhysicalSystem();
            return _instance;
        }
    }

    // 体力上限, 满了不再恢复 (第一次进游戏送满)
    public const int maxPhysical = 100;
    // 恢复 1 点体力的秒数
    public int timeForOne = 300;

    private bool IsForever()
    {
        return DataItemCenter.GetItemLevel(DataItemID.physical) > 1;
    }

    private DateTime GetLastTime(DateTime now)
    {
        string record = DataItemCenter.GetLastTimeForPhysical("");
        long ticks;
        // A missing, unparsable or future timestamp is treated as now, so that interval grants no
        // points.
        if (record == "" || !long.TryParse(record, out ticks) || ticks > now.Ticks)
        {
            return now;
        }
        return new DateTime(ticks);
    }

    private void SetLastTime(DateTime time)
    {
        DataItemCenter.SetLastTimeForPhysical(time.Ticks.ToString());
    }

    /// <summary>
    /// 按上次恢复到现在的时间加体力; 返回现在的上次恢复时刻
    /// </summary>
    private DateTime Recover(DateTime now)
    {
        int value = DataItemCenter.GetItemCount(DataItemID.physical);
        if (value >= maxPhysical)
        {
            // 满的时候不计时, 用掉体力后从那一刻开始算
            SetLastTime(now);
            return now;
        }

        DateTime lastTime = GetLastTime(now);
        // With timeForOne 300, value 90 and 1000 seconds passed, count is 3: the item becomes 93
        // and lastTime moves forward 900 seconds, so the 100 leftover seconds count toward the
        // next point.
        int count = (int)((now - lastTime).TotalSeconds / timeForOne);
        if (count > 0)
        {
            int add = Mathf.Min(count, maxPhysical - value);
            DataItemCenter.AddItemCount(DataItemID.physical, add);
            // If the cap is reached, for example value 98 where count 3 adds only 2, the leftover
            // time is dropped and the clock restarts at now.
            lastTime = value + add >= maxPhysical ? now : lastTime.AddSeconds((double)count * timeForOne);
        }
        SetLastTime(lastTime);
        return lastTime;
    }

    /// <summary>
    /// 当前体力
    /// </summary>
    public int GetPhysicalValue()
    {
        Recover(DateTime.Now);
        return DataItemCenter.GetItemCount(DataItemID.physical);
    }

    /// <summary>
    /// 离恢复下一点体力还有几秒 (体力满时为 0)
    /// </summary>
    public int GetPhysicalTimeForOne()
    {
        DateTime now = DateTime.Now;
        DateTime lastTime = Recover(now);
        if (DataItemCenter.GetItemCount(DataItemID.physical) >= maxPhysical)
        {
            return 0;
        }
        int passed = (int)(now - lastTime).TotalSeconds;
        // Continuing the example above, 100 seconds passed gives 200 seconds until the next point.
        return Mathf.Max(0, timeForOne - passed);
    }

    /// <summary>
    /// 扣体力; 体力不够时不扣, 返回 false. 无限体力时不扣, 返回 true
    /// </summary>
    public bool UsePhysical(int count)
    {
        if (IsForever())
        {
            return true;
        }
        // Recovering first lets points earned since the last read count toward this payment.
        Recover(DateTime.Now);
        return DataItemCenter.UseItem(DataItemID.physical, count);
    }
}
