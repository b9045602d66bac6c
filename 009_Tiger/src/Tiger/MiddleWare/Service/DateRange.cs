using System;

namespace Tiger.MiddleWare.Service
{
    /// <summary>
    /// 查询的日期区间（起止日期）
    /// </summary>
    public class DateRange
    {
        public DateRange()
        {
        }

        public DateRange(DateTime? start, DateTime? end)
        {
            Start = start;
            End = end;
        }

        public DateTime? Start { get; private set; }
        public DateTime? End { get; private set; }
    }
}
