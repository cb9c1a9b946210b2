/*
 * Checks CommonUtil and RandomX.SelectItem only through their results. The tests cover bracketed
 * config strings, array-to-dictionary and vector conversion, and weighted draws by rate. They also
 * cover the time-interval check, number formatting with 万, 亿 and 兆, cutting strings by GB2312
 * bytes or by width, and reflective deep copy of shared and cyclic references. Finally they check
 * that EventIdType constants equal their names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETHotfix;
using ETModel;
using Xunit;

// Tests read the console and share static state (the HTTP client, the token cache).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ETHotfix.Tests
{
    public class CommonUtilTests
    {
        static CommonUtilTests()
        {
            // Runs once before the first test of this class, so GB2312 is available to every
            // CutString call.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        [Fact]
        public void Str2Arrays_ParseConfigStrings()
        {
            Assert.Equal(new[] { 1, 22, -3 }, CommonUtil.Str2IntArray("[1,22,-3]"));
            Assert.Equal(new[] { 1.5f, 2f }, CommonUtil.Str2FloatArray("[1.5F,2]"));
        }

        [Fact]
        public void Str2IntArray_EmptyItemIsZero()
        {
            // An empty item between commas is expected to read as 0, and an empty string to give
            // no items.
            Assert.Equal(new[] { 1, 0, 3 }, CommonUtil.Str2IntArray("[1,,3]"));
            Assert.Empty(CommonUtil.Str2IntArray(""));
        }

        [Fact]
        public void ArrayLookups_AndVector()
        {
            // The keys are sorted first, because a dictionary's key order is not what is being
            // tested.
            Assert.Equal(new[] { 3, 5 }, CommonUtil.Array2RecordDict(new[] { 3, 5, 3 }).Keys.OrderBy(k => k));
            // xUnit compares dictionaries by their entries, so order does not matter here.
            Assert.Equal(new Dictionary<int, int> { { 1, 10 }, { 2, 20 } }, CommonUtil.Array2Dict(new[] { 1, 10, 2, 20 }));
            UnityEngine.Vector3 vector = CommonUtil.Array2Vector(new[] { 1f, 2f });
            Assert.Equal((1f, 2f, 0f), (vector.x, vector.y, vector.z));
        }

        [Fact]
        public void Array2Dict_IgnoresTrailingOddElement()
        {
            // An odd length leaves the last element without a partner, and it is expected to be
            // dropped.
            Assert.Equal(new Dictionary<int, int> { { 1, 10 } }, CommonUtil.Array2Dict(new[] { 1, 10, 2 }));
        }

        [Fact]
        public void RandomPicks_DrawByRateAndFromSet()
        {
            var rates = new List<DData> { new DData("{\"rate\":0.25}"), new DData("{\"rate\":0}"), new DData("{\"rate\":0.75}") };
            // With 200 draws at rates 0.25 and 0.75, the chance that index 0 never comes up is
            // 0.75 to the power 200. That is small enough that both keys are reliably present.
            Dictionary<int, int> counts = CommonUtil.SelectMulti(rates, 200);
            Assert.Equal(200, counts.Values.Sum());
            Assert.False(counts.ContainsKey(1));
            Assert.Equal(new[] { 0, 2 }, counts.Keys.OrderBy(k => k));

            var set = new HashSet<string> { "red", "blue", "green" };
            Assert.Contains(RandomX.I.SelectItem(set), set);
        }

        [Fact]
        public void SelectMulti_RateBelowOneThousandthIsNeverDrawn()
        {
            var rates = new List<DData> { new DData("{\"rate\":0.0009}") };
            // The test expects a rate of 0.0009 to count as nothing. With no other entry there is
            // nothing to draw, so the result is empty.
            Assert.Empty(CommonUtil.SelectMulti(rates, 10));
        }

        [Fact]
        public void CheckInTimeInterval_InsideAndOutside()
        {
            DateTime now = DateTime.Now;
            // Reads the local clock, so the arguments depend on when the test runs.
            Assert.True(CommonUtil.CheckInTimeInterval(now.Hour, now.Minute + 1));
            Assert.False(CommonUtil.CheckInTimeInterval(now.Hour + 1, 30));
        }

        /// <summary>
        /// One case per formatting branch. For example, 123456 becomes 12.3万 with one decimal, and
        /// 120000 becomes 12万 with no ".0".
        /// </summary>
        [Theory]
        [InlineData(12345, "12345")]
        [InlineData(123456, "12.3万")]
        [InlineData(120000, "12万")]
        [InlineData(123456789, "1.2亿")]
        [InlineData(5000000000, "50亿")]
        [InlineData(1234567890123, "1.2兆")]
        [InlineData(2000000000000, "2兆")]
        public void GetFormatNumber_EachBranch(long value, string expected)
        {
            Assert.Equal(expected, CommonUtil.GetFormatNumber(value));
        }

        [Fact]
        public void CutStrings_StopAtFirstCharacterThatDoesNotFit()
        {
            // a and b take one byte each and 中 takes two, making 4. Adding 文 would make 6, which
            // is over 5, so the cut stops there.
            Assert.Equal("ab中", CommonUtil.CutString("ab中文c", 5));
            Assert.Equal("a", CommonUtil.CutStringByWidth("a中b", 2.5f));
            Assert.Equal("AB1", CommonUtil.CutStringByWidth("AB12", 4.5f));
        }

        [Fact]
        public void DeepCopyByReflect_CopiesNestedObjects()
        {
            var original = new Role { Id = 7, Level = 3, Player = new Player { Id = 9 } };
            Role copy = CommonUtil.DeepCopyByReflect(original);
            Assert.NotSame(original.Player, copy.Player);
            Assert.Equal((7L, 3, 9L), (copy.Id, copy.Level, copy.Player.Id));

            // A player and role that point at each other, held by a list, an array and a static field.
            original.Player.Role = original;
            // The original role is reached through the list, through the array and through its own
            // player, and the copy must keep all three paths pointing at one shared copy.
            var squad = new Squad { Roles = { original }, Leaders = new[] { original } };
            Squad.Last = squad;
            Squad squadCopy = CommonUtil.DeepCopyByReflect(squad);
            // Static fields are expected to be left alone by the copy.
            Assert.Same(squad, Squad.Last);
            Role roleCopy = Assert.Single(squadCopy.Roles);
            Assert.NotSame(original, roleCopy);
            Assert.Same(roleCopy, roleCopy.Player.Role);
            Assert.Same(roleCopy, squadCopy.Leaders[0]);
        }

        public class Squad
        {
            public static Squad Last;
            public List<Role> Roles = new List<Role>();
            public Role[] Leaders;
        }

        [Fact]
        public void EventIds_EqualTheirNamesAndAreUnique()
        {
            // IsLiteral keeps only const fields among the public fields.
            var fields = typeof(EventIdType).GetFields().Where(f => f.IsLiteral).ToList();
            Assert.NotEmpty(fields);
            // Names are unique, so values equal to them are unique too.
            Assert.All(fields, f => Assert.Equal(f.Name, f.GetValue(null)));
        }
    }
}
