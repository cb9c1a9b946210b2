/*
 * Runs each LogUtil entry point against one linked player and role, captures what it writes to the
 * console, and checks the text and the number of lines. One broad test checks that every event
 * reaches its expected channels: some calls print only their own "[Log_…]" line, and others add
 * "[HA]" and "[DA]" lines. Narrower tests trace the derived values: the diamond balance before a
 * change, the unit direction and count, and empty or zero fields in charge orders. xUnit builds a
 * fresh instance for each test, so the fields are never shared between tests.
 */
using System;
using ETModel;
using Xunit;

namespace ETHotfix.Tests
{
    public class LogUtilTests
    {
        private readonly Player player = new Player { Id = 1 };
        private readonly Role role;

        /// <summary>
        /// The player and role point at each other, so calls that take the player can print role id
        /// 1001 and calls that take the role can print player id 1.
        /// </summary>
        public LogUtilTests()
        {
            role = new Role { Id = 1001, Level = 12, Player = player };
            player.Role = role;
        }

        [Fact]
        public void EachEvent_ReachesItsTrackerAndAnalytics()
        {
            var owner = new OrderComponent.Owner { RoleId = 1001 };
            var order = new DData("{\"billNo\":\"B1\"}");
            // Each array holds exactly one expected substring per output line. For example,
            // CastleLevelUp must print three lines and LogGold only one, so an extra or missing
            // channel fails the count check.
            var cases = new (Action call, string[] lines)[]
            {
                (() => LogUtil.CastleLevelUp(player, 11, 12), new[] { "[HA] LevelUp player:1 type:castle before:11 level:12", "[DA] LevelUp", "[Log_Level] role:1001 level:12" }),
                (() => LogUtil.ArtifactStarUp(player, new CollectionEns { ClassId = 40, Star = 2 }, 0), new[] { "[HA] ArtifactStarUp player:1 classId:40 star:2", "[DA] ArtifactStarUp" }),
                (() => LogUtil.LogGold(role, 100, 10, "quest"), new[] { "[Log_Gold] role:1001 current:100 delta:10 from:quest" }),
                (() => LogUtil.LogDiamond(role, 100, 10, "quest"), new[] { "[Log_Diamond] role:1001", "[HA] Currency", "[DA] Currency" }),
                (() => LogUtil.LogVoucher(role, 100, 10, "quest"), new[] { "[Log_Voucher] role:1001" }),
                (() => LogUtil.LogItem(role, 5, 3, 1, "drop"), new[] { "[Log_Item] role:1001 classId:5", "[HA] Item player:1 classId:5", "[DA] Item" }),
                (() => LogUtil.LogEquip(role, new EquipEns { ClassId = 8, Level = 4, Index = 2 }, 1, 1, "forge", 3, true),
                    new[] { "[Log_Equip] role:1001 classId:8 level:4", "[HA] Equip player:1 type:3 classId:8 index:2", "[DA] Equip" }),
                (() => LogUtil.LogUnit(role, new UnitEns { UnitId = 301 }, 1, 1, "summon"), new[] { "[Log_Unit] role:1001 unitId:301", "[HA] Unit", "[DA] Unit" }),
                (() => LogUtil.LogArtifact(role, 40, 1, 1, "shop"), new[] { "[Log_Artifact] role:1001 classId:40" }),
                (() => LogUtil.LogRelic(role, 50, 1, 1, "shop"), new[] { "[Log_Relic] role:1001 classId:50" }),
                (() => LogUtil.LogActivity(player, 2, 7, false, true), new[] { "[Log_Activity] role:1001 type:2 no:7" }),
                (() => LogUtil.LogTheme(player, 3, 8, true, false), new[] { "[Log_Theme] role:1001 type:3 no:8" }),
                (() => LogUtil.LogLogin(player, 1), new[] { "[Log_Login] player:1 type:1" }),
                (() => LogUtil.LogCharge(role, order), new[] { "[Log_Charge] role:1001 billNo:B1" }),
                (() => LogUtil.LogCharge(owner, order), new[] { "[Log_Charge] owner role:1001 billNo:B1" }),
                (() => LogUtil.LogRebate(role, 6), new[] { "[Log_Rebate] role:1001 id:6" }),
            };
            foreach (var (call, lines) in cases)
            {
                string output = ConsoleCapture.Of(call);
                // RemoveEmptyEntries stops a trailing newline from counting as a line. Without it,
                // three printed lines would split into four parts.
                Assert.Equal(lines.Length, output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
                Assert.All(lines, line => Assert.Contains(line, output));
            }
        }

        [Fact]
        public void LogDiamond_RebuildsBalanceBeforeGainAndSpend()
        {
            // Both calls pass current 500 and delta 200. With the last argument omitted, the call
            // must behave as a gain and rebuild before as 500 - 200 = 300. When false is passed,
            // it is a spend and before becomes 500 + 200 = 700.
            string gain = ConsoleCapture.Of(() => LogUtil.LogDiamond(role, 500, 200, "shop"));
            string spend = ConsoleCapture.Of(() => LogUtil.LogDiamond(role, 500, 200, "shop", false));
            // The HA and DA lines must carry identical values, so both trackers see the same
            // rebuilt balance.
            Assert.Contains("[HA] Currency player:1 currency:1002 before:300 delta:200 current:500", gain);
            Assert.Contains("[DA] Currency player:1 currency:1002 before:300 delta:200 current:500", gain);
            Assert.Contains("[HA] Currency player:1 currency:1002 before:700 delta:200 current:500", spend);
            Assert.Contains("[DA] Currency player:1 currency:1002 before:700 delta:200 current:500", spend);
        }

        [Fact]
        public void LogUnit_SendsDirectionAndCountOne()
        {
            var unit = new UnitEns { UnitId = 301, Level = 5, Quality = 2 };
            // Delta is 3 in both calls, yet the trackers must report count 1. Direction must be 1
            // for a gain and 2 for a loss.
            string gain = ConsoleCapture.Of(() => LogUtil.LogUnit(role, unit, 9, 3, "summon"));
            string loss = ConsoleCapture.Of(() => LogUtil.LogUnit(role, unit, 6, 3, "sell", false));
            Assert.Contains("[HA] Unit player:1 unitId:301 level:5 quality:2 direction:1 count:1", gain);
            Assert.Contains("[DA] Unit player:1 unitId:301 level:5 quality:2 direction:2 count:1", loss);
            // Unlike the tracker lines, the Log_Unit line keeps the current and delta values
            // exactly as they were passed in.
            Assert.Contains("[Log_Unit] role:1001 unitId:301 level:5 quality:2 current:6 delta:3 from:sell isGot:False", loss);
        }

        [Fact]
        public void LogCharge_MissingOrderFieldsFallBack()
        {
            // The order has only orderId and paid, so every other text field must print empty and
            // every other number must print 0.
            var order = new DData("{\"orderId\":\"O2\",\"paid\":6}");
            string byRole = ConsoleCapture.Of(() => LogUtil.LogCharge(role, order));
            string byOwner = ConsoleCapture.Of(() => LogUtil.LogCharge(new OrderComponent.Owner { RoleId = 1001 }, order));
            // Both overloads must print the same field text, and the owner form differs only by
            // its "owner" prefix.
            const string fields = "billNo: orderId:O2 product: giftt: gifti:0 currency: paid:6 state:0";
            Assert.Contains("role:1001 " + fields, byRole);
            Assert.Contains("owner role:1001 " + fields, byOwner);
        }
    }
}
