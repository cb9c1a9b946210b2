/*
 * Defines one static tracker per kind of game record, plus an instance-based charge logger.
 * Together they cover level, gold, diamonds, vouchers, items, equipment, units, artifacts, relics,
 * activities, themes, logins, rebates and charges. No state is kept between calls, and the
 * bracketed tag in each line names the class that wrote it. Role trackers read only role.Id, apart
 * from Log_Level, which also reads Level. Log_Login reads player.Id.
 */
namespace ETModel
{
    // The game's own operation log: each call writes one record line through Log.Info that names
    // the tracker and carries every argument, a role or player by its Id.

    public static class Log_Level
    {
        /// <summary>
        /// Logs the level the role holds at call time, so call it after the level changes. A null
        /// role throws NullReferenceException.
        /// </summary>
        public static void Track(Role role)
        {
            Log.Info($"[Log_Level] role:{role.Id} level:{role.Level}");
        }
    }

    public static class Log_Gold
    {
        /// <summary>
        /// Gold, diamonds and vouchers share this shape with long amounts. The current value and
        /// delta are written as given, without any check that they agree.
        /// </summary>
        public static void Track(Role role, long current, long delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Gold] role:{role.Id} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Diamond
    {
        public static void Track(Role role, long current, long delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Diamond] role:{role.Id} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Voucher
    {
        public static void Track(Role role, long current, long delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Voucher] role:{role.Id} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Item
    {
        /// <summary>
        /// Items use int amounts and add the class id; the equipment, unit, artifact and relic
        /// trackers extend the same shape with their own identifying fields.
        /// </summary>
        public static void Track(Role role, int classId, int current, int delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Item] role:{role.Id} classId:{classId} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Equip
    {
        public static void Track(Role role, int classId, int level, int current, int delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Equip] role:{role.Id} classId:{classId} level:{level} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Unit
    {
        public static void Track(Role role, int unitId, int level, int quality, int current, int delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Unit] role:{role.Id} unitId:{unitId} level:{level} quality:{quality} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Artifact
    {
        public static void Track(Role role, int classId, int current, int delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Artifact] role:{role.Id} classId:{classId} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Relic
    {
        public static void Track(Role role, int classId, int current, int delta, string logFrom, bool isGot)
        {
            Log.Info($"[Log_Relic] role:{role.Id} classId:{classId} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }
    }

    public static class Log_Activity
    {
        /// <summary>
        /// Activities and themes share this shape: a type and number, plus whether it has expired
        /// and whether it is VIP.
        /// </summary>
        public static void Track(Role role, int type, int no, bool expired, bool vip)
        {
            Log.Info($"[Log_Activity] role:{role.Id} type:{type} no:{no} expired:{expired} vip:{vip}");
        }
    }

    public static class Log_Theme
    {
        public static void Track(Role role, int type, int no, bool expired, bool vip)
        {
            Log.Info($"[Log_Theme] role:{role.Id} type:{type} no:{no} expired:{expired} vip:{vip}");
        }
    }

    public static class Log_Login
    {
        public static void Track(Player player, int type)
        {
            Log.Info($"[Log_Login] player:{player.Id} type:{type}");
        }
    }

    public static class Log_Rebate
    {
        public static void Track(Role role, int id)
        {
            Log.Info($"[Log_Rebate] role:{role.Id} id:{id}");
        }
    }

    /// <summary>
    /// One record per charge, written for a role or for an order's owner.
    /// </summary>
    public class Log_Charge
    {
        /// <summary>
        /// The instance keeps no state, so every instance Create returns logs the same way.
        /// </summary>
        public static Log_Charge Create()
        {
            return new Log_Charge();
        }

        /// <summary>
        /// Both overloads end in Write; only the leading tag differs, "role:" or "owner role:", so
        /// a reader can tell whether a role or an order owner was charged.
        /// </summary>
        public void Log(Role role, string billNo, string orderId, string product, string giftt, int gifti, string currency, int paid, int state)
        {
            Write($"role:{role.Id}", billNo, orderId, product, giftt, gifti, currency, paid, state);
        }

        public void Log(OrderComponent.Owner owner, string billNo, string orderId, string product, string giftt, int gifti, string currency, int paid, int state)
        {
            Write($"owner role:{owner.RoleId}", billNo, orderId, product, giftt, gifti, currency, paid, state);
        }

        private static void Write(string who, string billNo, string orderId, string product, string giftt, int gifti, string currency, int paid, int state)
        {
            // Qualified with ETModel because, inside this class, a bare Log refers to its own Log
            // methods rather than the Log class.
            ETModel.Log.Info($"[Log_Charge] {who} billNo:{billNo} orderId:{orderId} product:{product} giftt:{giftt} gifti:{gifti} currency:{currency} paid:{paid} state:{state}");
        }
    }
}
