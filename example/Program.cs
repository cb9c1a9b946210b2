/*
 * Runs a console walk-through of the hotfix helpers. It prints what CommonUtil gives for config
 * strings, arrays, weighted draws, time checks, number formatting and string cutting. It then
 * deep-copies a role, writes LogUtil records for a player and role linked both ways, and drives
 * HiveApi and HttpH against a local HiveServer. The code page must be registered before CutString
 * runs. HttpX.Client2 must be replaced before the first HiveApi call so every request reaches
 * HiveServer. The later HiveApi lines depend on the token state the earlier ones leave behind.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using ETHotfix;
using ETModel;

// The caller's part: CutString needs the GB2312 code page, registered once at start.
Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

// The tests expect the empty item between commas to read as 0, so this prints 1,0,3, and an empty
// string gives an empty array.
Console.WriteLine("Str2IntArray(\"[1,,3]\") = " + string.Join(",", CommonUtil.Str2IntArray("[1,,3]")));
Console.WriteLine("Str2IntArray(\"\") = [" + string.Join(",", CommonUtil.Str2IntArray("")) + "]");
Console.WriteLine("Str2FloatArray(\"[1.5F,2,-0.25]\") = " + string.Join(",", CommonUtil.Str2FloatArray("[1.5F,2,-0.25]")));

// Duplicates collapse into one key, so this gives keys 3 and 5.
Console.WriteLine("Array2RecordDict({3,5,3}) keys = " + string.Join(",", CommonUtil.Array2RecordDict(new[] { 3, 5, 3 }).Keys));
// Elements pair up as key, value; the trailing 3 has no partner and, as the tests expect, is
// dropped, leaving 1→10 and 2→20.
Console.WriteLine("Array2Dict({1,10,2,20,3}) = " + string.Join(",", CommonUtil.Array2Dict(new[] { 1, 10, 2, 20, 3 })));
// The tests expect a missing z to read as 0.
UnityEngine.Vector3 vector = CommonUtil.Array2Vector(new[] { 1f, 2f });
Console.WriteLine($"Array2Vector({{1,2}}) = ({vector.x}, {vector.y}, {vector.z})");

// The tests expect an entry with rate 0 never to be drawn, so index 1 should not appear among the
// counts.
var rates = new List<DData> { new DData("{\"rate\":0.7}"), new DData("{\"rate\":0}"), new DData("{\"rate\":0.3}") };
Console.WriteLine("SelectMulti(rates 0.7/0/0.3, 20) = " + string.Join(",", CommonUtil.SelectMulti(rates, 20)));
Console.WriteLine("SelectItem({\"red\",\"blue\"}) = " + RandomX.I.SelectItem(new HashSet<string> { "red", "blue" }));

DateTime now = DateTime.Now;
Console.WriteLine($"CheckInTimeInterval({now.Hour}, {now.Minute + 1}) = {CommonUtil.CheckInTimeInterval(now.Hour, now.Minute + 1)}");
Console.WriteLine($"CheckInTimeInterval({now.Hour + 1}, 30) = {CommonUtil.CheckInTimeInterval(now.Hour + 1, 30)}");

// The tests give the pattern: 9999 stays as is, 123456 becomes 12.3万, 5000000000 becomes 50亿 and
// 1234567890123 becomes 1.2兆.
foreach (long number in new long[] { 9999, 123456, 5000000000, 1234567890123 })
{
    Console.WriteLine($"GetFormatNumber({number}) = {CommonUtil.GetFormatNumber(number)}");
}

// In GB2312, a and b take one byte each and each Chinese character takes two, so "ab中" is 4 bytes.
// Adding 文 would make 6, which is over 5, so the cut stops there.
Console.WriteLine("CutString(\"ab中文c\", 5) = " + CommonUtil.CutString("ab中文c", 5));
Console.WriteLine("CutString(\"\", 5) = \"" + CommonUtil.CutString("", 5) + "\"");
Console.WriteLine("CutStringByWidth(\"AB12中文\", 7) = " + CommonUtil.CutStringByWidth("AB12中文", 7));

var original = new Role { Id = 1001, Level = 12, Player = new Player { Id = 1 } };
Role copy = CommonUtil.DeepCopyByReflect(original);
// The tests expect the nested player to be a new object, so the last value prints False.
Console.WriteLine($"DeepCopyByReflect(role) = role {copy.Id} level {copy.Level}, player {copy.Player.Id}, same player object: {ReferenceEquals(copy.Player, original.Player)}");

var player = new Player { Id = 1 };
var role = new Role { Id = 1001, Level = 12, Player = player };
player.Role = role;
LogUtil.CastleLevelUp(player, 11, 12);
LogUtil.LogDiamond(role, 500, 200, "shop");
LogUtil.LogDiamond(role, 500, 200, "shop", false);
LogUtil.LogUnit(role, new UnitEns { UnitId = 301, Level = 5, Quality = 2 }, 3, 1, "summon");
LogUtil.LogCharge(role, new DData("{\"billNo\":\"B1\",\"orderId\":\"O1\",\"product\":\"gem_60\",\"currency\":\"CNY\",\"paid\":6,\"state\":1}"));
LogUtil.LogCharge(new OrderComponent.Owner { RoleId = 1001 }, new DData("{\"orderId\":\"O2\"}"));

Console.WriteLine($"EventIdType.{nameof(EventIdType.StartBattle)} = {EventIdType.StartBattle}, EventIdType.{nameof(EventIdType.UnitDie)} = {EventIdType.UnitDie}");

// The platform can't be reached from here: its stand-in answers every request, and accepts the app
// id and the sandbox client id and secret written in HiveApi.cs.
var hive = new HiveServer("YOUR_APP_ID", "YOUR_SANDBOX_CLIENT_ID", "YOUR_SANDBOX_CLIENT_SECRET");
// Every later HiveApi and HttpH request goes through this client, so HiveServer answers it instead
// of the network.
HttpX.Client2 = new HttpClient(hive);
// The tests expect no token for the live side, so this prints null.
Console.WriteLine("live token = " + (await HiveApi.GetAccessTokenAsync(false) ?? "null"));
string token = await HiveApi.GetAccessTokenAsync(true);
// The second call is expected to reuse the cached token, so both values match.
Console.WriteLine($"sandbox token = {token}, asked again = {await HiveApi.GetAccessTokenAsync(true)}");
string apiUrl = $"https://sandbox-api.invalid/game/{HiveApi.GameIndex}/player";
Console.WriteLine("PostAsync = " + await HiveApi.PostAsync(apiUrl, "{\"player_id\":1}", true));
Console.WriteLine("PostAsync = " + await HiveApi.PostAsync(apiUrl, "{\"player_id\":2,\"items\":[5,6]}", true));
// After this, HiveServer answers the cached token with token_validation code 2405. The tests
// expect PostAsync to fetch a new token and retry, so the printed token differs from the one
// above.
hive.RevokeTokens();
string response = await HiveApi.PostAsync(apiUrl, "{\"player_id\":3}", true);
Console.WriteLine($"after RevokeTokens: PostAsync = {response}, new token = {await HiveApi.GetAccessTokenAsync(true)}");
// For the retried answer, the tests expect "token_validation:0-valid".
Console.WriteLine("DescribeTokenValidation = " + HiveApi.DescribeTokenValidation(new DData(response)));

string hookUrl = "https://sandbox-api.invalid/hook";
// HiveServer echoes the Authorization header text and whether an ISCRYPT header was sent. The
// three helpers differ only in a Bearer prefix and in the ISCRYPT header.
Console.WriteLine("PostJsonAsync = " + await HttpH.PostJsonAsync(hookUrl, "app-secret", "{\"n\":1}"));
Console.WriteLine("PostJsonBearerAsync = " + await HttpH.PostJsonBearerAsync(hookUrl, "app-secret", "{\"n\":2}"));
Console.WriteLine("PostJsonBearerNoScryptAsync = " + await HttpH.PostJsonBearerNoScryptAsync(hookUrl, "app-secret", "{\"n\":3}"));
// With no X-Access-Token and no Authorization header, HiveServer answers 401 "no authorization".
// This form returns that body instead of null.
Console.WriteLine("PostJsonAccessTokenAsync without token or authorization = " + await HttpH.PostJsonAccessTokenAsync(hookUrl, null, "{\"n\":4}"));
