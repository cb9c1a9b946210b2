/*
 * Forwards gameplay and economy events to logging sinks. Each method passes its arguments to one
 * or more Log_* trackers and to HA and DA, in some cases deriving values first. Nothing is
 * returned and no state is kept here.
 */
using ETModel;

namespace ETHotfix
{
    public static class LogUtil
    {
        public static void CastleLevelUp(Player player, int beforeLevel, int level)
        {
            // HA and DA receive identical arguments, while the Log_Level tracker receives only the
            // role.
            HA.LogLevelUp(player, "castle", beforeLevel, level);
            DA.LogLevelUp(player, "castle", beforeLevel, level);
            Log_Level.Track(player.Role);
        }

        public static void UnitLevelUp(Player player, UnitEns unit, int unitLevel, int upLevel, bool isBreak = false)
        {
        }

        public static void UnitRebirth(Player player, UnitEns unit, int unitLevel)
        {
            
        }

        public static void UnitQualityUp(Player player, UnitEns unit, int beforeQuality)
        {
        }

        public static void ArtifactActive(Player player, CollectionEns artifact)
        {
        }

        public static void ArtifactStarUp(Player player, CollectionEns artifact, int collect) //神装升级
        {
            // HA and DA each receive the player and the artifact.
            HA.LogArtifactStarUp(player, artifact);
            DA.LogArtifactStarUp(player, artifact);
        }

        public static void LogGold(Role role, long current, long delta, string logFrom, bool isGot = true)
        {
            // Gold changes, like voucher changes below, go only to their own Log_* tracker and not
            // to HA or DA.
            Log_Gold.Track(role, current, delta, logFrom, isGot);
        }

        public static void LogUnitExp(Role role, long current, long delta, string logFrom, bool isGot = true)
        {
        }

        public static void LogDiamond(Role role, long current, long delta, string logFrom, bool isGot = true)
        {
            Log_Diamond.Track(role, current, delta, logFrom, isGot);
            // The balance before the change is rebuilt from current and delta: gaining 50 with
            // current 150 gives 100, and spending 50 with current 150 gives 200. HA and DA get the
            // same before, delta and after values, along with the fixed value 1002.
            HA.LogCurrency(role.Player, 1002, isGot ? current - delta : current + delta, delta, current, logFrom);
            DA.LogCurrency(role.Player, 1002, isGot ? current - delta : current + delta, delta, current, logFrom);
        }
        
        public static void LogVoucher(Role role, long current, long delta, string logFrom, bool isGot = true)
        {
            Log_Voucher.Track(role, current, delta, logFrom, isGot);
        }

        public static void LogItem(Role role, int classId, int current, int delta, string logFrom, bool isGot = true)
        {
            // Item changes go to all three sinks with the same arguments, unlike LogArtifact and
            // LogRelic below, which reach only their trackers.
            Log_Item.Track(role, classId, current, delta, logFrom, isGot);
            HA.LogItem(role.Player, classId, current, delta, logFrom, isGot);
            DA.LogItem(role.Player, classId, current, delta, logFrom, isGot);
        }

        public static void LogEquip(Role role, EquipEns equip, int current, int delta, string logFrom, int type, bool isGot)
        {
            // Log_Equip gets the class id as a number plus the equipment level. HA and DA get the
            // class id as text plus equip.Index and the caller's type.
            Log_Equip.Track(role, equip.ClassId, equip.Level, current, delta, logFrom, isGot);
            HA.LogEquip(role.Player, type, equip.ClassId.ToString(), equip.Index, delta, logFrom);
            DA.LogEquip(role.Player, type, equip.ClassId.ToString(), equip.Index, delta, logFrom);
        }

        public static void LogUnit(Role role, UnitEns unit, int current, int delta, string logFrom, bool isGot = true, int type = 1)
        {
            // isGot reaches HA and DA as 1 for a gain and 2 for a loss, followed by a fixed 1
            // whatever delta is. Only Log_Unit receives current and delta.
            HA.LogUnit(role.Player, unit, isGot ? 1 : 2, 1, logFrom);
            DA.LogUnit(role.Player, unit, isGot ? 1 : 2, 1, logFrom);
            Log_Unit.Track(role, unit.UnitId, unit.Level, unit.Quality, current, delta, logFrom, isGot);
        }
        
        public static void LogSpecialUnit(Role role, UnitEns unit, int current, int delta, string logFrom, bool isGot = true)
        {
        }

        public static void LogArtifact(Role role, int classId, int current, int delta, string logFrom, bool isGot = true)
        {
            Log_Artifact.Track(role, classId, current, delta, logFrom, isGot);
        }

        public static void LogRelic(Role role, int classId, int current, int delta, string logFrom, bool isGot = true)
        {
            Log_Relic.Track(role, classId, current, delta, logFrom, isGot);
        }

        public static void LogActivity(Player player, int type, int no, bool expired, bool vip)
        {
            // Activity and theme trackers take the player's Role, while login tracking below takes
            // the Player itself.
            Log_Activity.Track(player.Role, type, no, expired, vip);
        }

        public static void LogTheme(Player player, int type, int no, bool expired, bool vip)
        {
            Log_Theme.Track(player.Role, type, no, expired, vip);
        }

        public static void LogLogin(Player player, int type)
        {
            Log_Login.Track(player, type);
        }

        public static void LogCharge(Role role, DData order)
        {
            // Order fields are read by key with defaults, null for text and 0 for numbers, so a
            // missing key does not throw.
            Log_Charge.Create().Log(role, order.QueryString("billNo", null), order.QueryString("orderId", null), order.QueryString("product", null),
                order.QueryString("giftt", null), order.QueryInt("gifti", 0), order.QueryString("currency", null), order.QueryInt("paid", 0), order.QueryInt("state", 0));
        }

        public static void LogCharge(OrderComponent.Owner owner, DData order)
        {
            // Same keys, defaults and argument order as the Role overload, with an order owner
            // passed in place of a role.
            Log_Charge.Create().Log(owner, order.QueryString("billNo", null), order.QueryString("orderId", null), order.QueryString("product", null),
                order.QueryString("giftt", null), order.QueryInt("gifti", 0), order.QueryString("currency", null), order.QueryInt("paid", 0), order.QueryInt("state", 0));
        }

        public static void LogRebate(Role role, int id)
        {
            Log_Rebate.Track(role, id);
        }
    }
}
