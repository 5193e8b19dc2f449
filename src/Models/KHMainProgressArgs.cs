/*
 * Event data for progress reports while records are processed one by one, carrying the current
 * record, its position and an optional detail row.
 */
using System;

namespace wellaRia.Models;

public class KHMainProgressArgs : EventArgs
{
    public KHMainProgressArgs(JrModel jr, int currentCount, int totalCount, ProgressType progressType, KHealthDtlModel? kd = null)
    {
        Jr = jr;
        CurrentCount = currentCount;
        TotalCount = totalCount;
        ProgressType = progressType;
        Kd = kd;
    }

    public JrModel Jr { get; }
    public int CurrentCount { get; }
    public int TotalCount { get; }
    public ProgressType ProgressType { get; }
    public KHealthDtlModel? Kd { get; }

    /// <summary>
    /// Truncates toward zero: 1 of 3 gives 33.33 and so 33; a TotalCount of 0 makes the decimal
    /// division throw DivideByZeroException.
    /// </summary>
    public int Per => (int)((decimal)CurrentCount / TotalCount * 100m);
    /// <summary>
    /// True only when CurrentCount equals TotalCount, such as 3 of 3.
    /// </summary>
    public bool IsLastSaup => CurrentCount == TotalCount;
}
