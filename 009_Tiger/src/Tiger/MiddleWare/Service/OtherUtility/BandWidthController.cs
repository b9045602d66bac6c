/*
 * Hands out how much each new download connection may fetch so that all connections started within
 * one-second windows together stay within a configured bandwidth. Two SecondRecord objects take
 * turns as the current and previous window under a lock. The number of connections seen in the
 * previous window sets each connection's share in the next one. Shares are clamped to 1..80, and
 * the unlimited flag skips all of this and returns 80.
 */
using System;
using Tiger.MiddleWare.Models;

namespace Tiger.MiddleWare.Service.OtherUtility
{
    /// <summary>
    /// 带宽控制器
    /// </summary>
    public class BandWidthController : IBandWidthController
    {
        /// <summary>
        /// 消息标记头的长度
        /// </summary>
        public const int Package_Prefix_Len = 6;
        private int bandW;
        private SecondRecord prevSecond, currentSecond;
        private readonly object locker;
        private int initDownloadSize;
        private bool unLimitBandWidth = false;


        public BandWidthController(int initialDownloadSize)
        {
            this.locker = new Object();
            initDownloadSize = initialDownloadSize;
            // A zero initial size becomes 1 and anything above 80 becomes 80, the same bounds
            // DefaultPackageSize applies.
            if (initDownloadSize == 0) initDownloadSize = 1;
            if (initDownloadSize > 80) initDownloadSize = 80;
            // Bandwidth starts at 256 until the BandWidth setter changes it.
            bandW = 256;
        }

        /// <summary>
        /// 获取限速状态下，单个线程1秒应该下载的字节数
        /// </summary>
        /// <returns></returns>
        public int GetSizeForNewConnection()
        {
            // The unlimited path takes no lock and leaves both windows untouched, so turning the
            // flag off resumes from the last recorded window.
            if (UnLimitBandWidth)
            {
                return 80;
            }
            else
            {
                lock (locker)
                {
                    #region 根据当前时间和上一个时间的相对关系，确定当前的连接数
                    // The first limited call opens a window and grants the default size.
                    if (currentSecond == null)
                    {
                        //初次启动，按照最低下载能力下载
                        currentSecond = new SecondRecord();
                        currentSecond.StartTime = DateTime.Now;
                        InitialDefault(currentSecond);
                        return currentSecond.EstimatedSize;
                    }

                    DateTime now = DateTime.Now;
                    double seconds = (now - currentSecond.StartTime).TotalSeconds;

                    // While still inside the window, each caller gets the window's estimate unless
                    // that would push the granted total past bandW. Example: bandW 256, estimate
                    // 80, total 240 gives 320 > 256, so the caller gets 0, but its connection is
                    // still counted.
                    if (seconds < 1)
                    {
                        int size = currentSecond.EstimatedSize;
                        if (size + currentSecond.TotalSize > bandW)
                        {
                            size = 0;
                        }
                        currentSecond.TotalSize += size;
                        currentSecond.Connections++;
                        return size;
                    }

                    // Swaps the two records so the old previous record is reused instead of
                    // allocating a new one each second.
                    SecondRecord recycled = prevSecond;
                    prevSecond = currentSecond;
                    currentSecond = recycled;
                    if (currentSecond == null)
                        currentSecond = new SecondRecord();
                    // The new window starts a whole number of seconds after the old one. With 1.7
                    // s elapsed it starts 1 s later, so 0.3 s of it has already passed.
                    currentSecond.StartTime = prevSecond.StartTime.AddSeconds((int)seconds);

                    // After a gap of two seconds or more, the previous window's count no longer
                    // reflects current demand, so the default size is used.
                    if (seconds >= 2)
                    {
                        //中间被挂起，我们不知道到底间隔了多少秒，只能按照默认的策略
                        InitialDefault(currentSecond);
                        return currentSecond.EstimatedSize;
                    }
                    #endregion

                    #region 根据客户端的限速和连接数，计算每个连接在下一秒的贡献率
                    int value;
                    // A lone connection gets the maximum of 80. Otherwise bandwidth is split
                    // evenly, e.g. 256 / 5 = 51.
                    if (prevSecond.Connections == 1)
                    {
                        value = 80;
                    }
                    else
                    {
                        value = bandW / prevSecond.Connections;
                    }
                    if (value < 1)
                        value = 1;
                    if (value > 80)
                        value = 80;
                    #endregion

                    // Caps the share at half the bandwidth: with bandW 100 and one previous
                    // connection, 80 becomes 50.
                    if (value > bandW / 2)
                        value = bandW / 2;
                    // The caller that opens the window counts as its first connection and first
                    // grant.
                    currentSecond.Connections = 1;
                    currentSecond.EstimatedSize = value;
                    currentSecond.TotalSize = value;
                    return value;
                }
            }
        }

        private void InitialDefault(SecondRecord rec)
        {
            rec.Connections = 1;
            rec.EstimatedSize = initDownloadSize;
            rec.TotalSize = initDownloadSize;
        }

        /// <summary>
        /// 客户端带宽设置(以KB/s为单位)
        /// </summary>
        public int BandWidth
        {
            get
            {
                return bandW;
            }
            set
            {
                if (bandW != value)
                {
                    bandW = value;
                }
            }
        }

        public int DefaultPackageSize
        {
            get
            {
                return initDownloadSize;
            }
            set
            {
                if (initDownloadSize != value)
                {
                    if (value == 0) value = 1;
                    if (value > 80) value = 80;
                    initDownloadSize = value;
                }
            }
        }

        public bool UnLimitBandWidth
        {
            get
            {
                return unLimitBandWidth;
            }

            set
            {
                unLimitBandWidth = value;
            }
        }

        /// <summary>
        /// Records one window's start time, connection count, total granted and per-connection
        /// estimate.
        /// </summary>
        private class SecondRecord
        {
            private DateTime startTime;
            private int connections;
            private int totalSize;
            private int estimatedSize;

            public DateTime StartTime
            {
                get { return startTime; }
                set { startTime = value; }
            }

            public int Connections
            {
                get { return connections; }
                set { connections = value; }
            }

            public int TotalSize
            {
                get { return totalSize; }
                set { totalSize = value; }
            }

            public int EstimatedSize
            {
                get { return estimatedSize; }
                set { estimatedSize = value; }
            }
        }
    }
}
