using System;

namespace ETModel
{
    public class DateMgr
    {
        public static readonly DateMgr Game = new DateMgr();

        /// <summary>
        /// Unix seconds.
        /// </summary>
        public int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>
        /// Unix seconds of today's 00:00 in the server's local time zone.
        /// </summary>
        public int GetDayStartTime()
        {
            return (int)new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
        }
    }
}
