// Stand-ins for the server SDKs of the two analytics services, HA and DA, which can't be reached
// from here: each call writes one line, [HA] or [DA], with the event and every argument through
// Log.Info, instead of sending it.
namespace ETModel
{
    public abstract class AnalyticsSdk<TService>
    {
        private static readonly string s_Name = typeof(TService).Name;

        public static void LogLevelUp(Player player, string type, int beforeLevel, int level)
        {
            Log.Info($"[{s_Name}] LevelUp player:{player.Id} type:{type} before:{beforeLevel} level:{level}");
        }

        public static void LogArtifactStarUp(Player player, CollectionEns artifact)
        {
            Log.Info($"[{s_Name}] ArtifactStarUp player:{player.Id} classId:{artifact.ClassId} star:{artifact.Star}");
        }

        public static void LogCurrency(Player player, int currencyId, long before, long delta, long current, string logFrom)
        {
            Log.Info($"[{s_Name}] Currency player:{player.Id} currency:{currencyId} before:{before} delta:{delta} current:{current} from:{logFrom}");
        }

        public static void LogItem(Player player, int classId, int current, int delta, string logFrom, bool isGot)
        {
            Log.Info($"[{s_Name}] Item player:{player.Id} classId:{classId} current:{current} delta:{delta} from:{logFrom} isGot:{isGot}");
        }

        public static void LogEquip(Player player, int type, string classId, int index, int delta, string logFrom)
        {
            Log.Info($"[{s_Name}] Equip player:{player.Id} type:{type} classId:{classId} index:{index} delta:{delta} from:{logFrom}");
        }

        public static void LogUnit(Player player, UnitEns unit, int direction, int count, string logFrom)
        {
            Log.Info($"[{s_Name}] Unit player:{player.Id} unitId:{unit.UnitId} level:{unit.Level} quality:{unit.Quality} direction:{direction} count:{count} from:{logFrom}");
        }
    }

    public sealed class HA : AnalyticsSdk<HA>
    {
    }

    public sealed class DA : AnalyticsSdk<DA>
    {
    }
}
