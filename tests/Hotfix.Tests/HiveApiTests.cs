/*
 * Runs HiveApi and HttpH against a HiveServer that is new for each test. xUnit builds a new class
 * instance per test, and the constructor points the shared HttpX.Client2 at that instance's
 * server. Issued tokens therefore never carry over from one test to the next. HiveApi's token
 * cache is static, however, so each test that needs a known token first forces a refresh by
 * passing true as the second argument. Answers are read back as DData.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ETModel;
using Xunit;

namespace ETHotfix.Tests
{
    /// <summary>
    /// HiveApi and HttpH through the platform stand-in, created with the app id and the sandbox
    /// credentials written in HiveApi.cs.
    /// </summary>
    public class HiveApiTests
    {
        /// <summary>
        /// Its path does not end in "/oauth/token", so HiveServer treats requests here as API
        /// calls.
        /// </summary>
        private const string ApiUrl = "https://sandbox-api.invalid/game/3066/player";
        /// <summary>
        /// Its path ends in "/oauth/token", so HiveServer checks client credentials on requests
        /// here.
        /// </summary>
        private const string TokenUrl = "https://sandbox-auth.invalid/oauth/token";
        private readonly HiveServer hive = new HiveServer("YOUR_APP_ID", "YOUR_SANDBOX_CLIENT_ID", "YOUR_SANDBOX_CLIENT_SECRET");

        public HiveApiTests()
        {
            HttpX.Client2 = new HttpClient(hive);
        }

        [Fact]
        public async Task GetAccessToken_SandboxIssuesAndReusesLiveHasNone()
        {
            string token = await HiveApi.GetAccessTokenAsync(true, true);
            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, await HiveApi.GetAccessTokenAsync(true));
            // The tests expect the live side to have no token.
            Assert.Null(await HiveApi.GetAccessTokenAsync(false));
        }

        [Fact]
        public async Task GetAccessToken_ForceRefreshIssuesNewToken()
        {
            string token = await HiveApi.GetAccessTokenAsync(true, true);
            Assert.NotEqual(token, await HiveApi.GetAccessTokenAsync(true, true));
        }

        [Fact]
        public async Task GetAccessToken_RefusedRequestKeepsCachedToken()
        {
            string token = await HiveApi.GetAccessTokenAsync(true, true);
            // This server refuses the secret with 401. The refused refresh is expected to return
            // null while leaving the cached token in place.
            HttpX.Client2 = new HttpClient(new HiveServer("YOUR_APP_ID", "YOUR_SANDBOX_CLIENT_ID", "another secret"));
            Assert.Null(await HiveApi.GetAccessTokenAsync(true, true));
            Assert.Equal(token, await HiveApi.GetAccessTokenAsync(true));
        }

        [Fact]
        public async Task PostAsync_SendsJsonWithValidToken()
        {
            await HiveApi.GetAccessTokenAsync(true, true);
            var response = new DData(await HiveApi.PostAsync(ApiUrl, "{\"player_id\":1}", true));
            // The code comes from token_validation's result_code inside the answer.
            Assert.Equal(0, HiveApi.GetTokenValidationCode(response));
            Assert.Equal("token_validation:0-valid", HiveApi.DescribeTokenValidation(response));
            Assert.Equal(1, response.QueryData("data").QueryInt("player_id", 0));
        }

        [Fact]
        public async Task PostAsync_RejectedTokenIsReissuedAndRetried()
        {
            string token = await HiveApi.GetAccessTokenAsync(true, true);
            // Clearing the tokens makes HiveServer answer with code 2405 in token_validation while
            // the outer result_code stays 0. PostAsync is expected to fetch a new token and retry,
            // so the final answer is valid and echoes player_id 2.
            hive.RevokeTokens();
            var response = new DData(await HiveApi.PostAsync(ApiUrl, "{\"player_id\":2}", true));
            Assert.Equal(0, HiveApi.GetTokenValidationCode(response));
            Assert.Equal(2, response.QueryData("data").QueryInt("player_id", 0));
            Assert.NotEqual(token, await HiveApi.GetAccessTokenAsync(true));
        }

        [Fact]
        public void TokenValidation_MissingReadsAsZero()
        {
            // With no token_validation object, the code is expected to read as 0 and the
            // description to read as "-".
            var response = new DData("{\"result_code\":5}");
            Assert.Equal(0, HiveApi.GetTokenValidationCode(response));
            Assert.Equal("token_validation:-", HiveApi.DescribeTokenValidation(response));
        }

        [Fact]
        public async Task HttpHelpers_SendAuthorizationAndIscrypt()
        {
            var raw = new DData(await HttpH.PostJsonAsync(ApiUrl, "app-secret", "{\"n\":1}"));
            var bearer = new DData(await HttpH.PostJsonBearerAsync(ApiUrl, "app-secret", "{\"n\":2}"));
            var noScrypt = new DData(await HttpH.PostJsonBearerNoScryptAsync(ApiUrl, "app-secret", "{\"n\":3}"));
            // HiveServer stores the ISCRYPT check as a JSON bool, which QueryString returns as
            // "True" or "False".
            Assert.Equal(("app-secret", "True", 1), (raw.QueryString("authorization", null), raw.QueryString("iscrypt", null), raw.QueryData("data").QueryInt("n", 0)));
            Assert.Equal(("Bearer app-secret", "True"), (bearer.QueryString("authorization", null), bearer.QueryString("iscrypt", null)));
            Assert.Equal(("Bearer app-secret", "False"), (noScrypt.QueryString("authorization", null), noScrypt.QueryString("iscrypt", null)));
        }

        [Fact]
        public async Task HttpHelpers_NonSuccessGivesNullButAccessTokenFormGivesBody()
        {
            // client_id does not match, so HiveServer answers 401. The three helpers are expected
            // to give null on that status, while the access-token form returns the body with
            // result_code 401.
            const string refused = "{\"appid\":\"YOUR_APP_ID\",\"client_id\":\"nobody\"}";
            Assert.Null(await HttpH.PostJsonAsync(TokenUrl, "app-secret", refused));
            Assert.Null(await HttpH.PostJsonBearerAsync(TokenUrl, "app-secret", refused));
            Assert.Null(await HttpH.PostJsonBearerNoScryptAsync(TokenUrl, "app-secret", refused));
            Assert.Equal(401, new DData(await HttpH.PostJsonAccessTokenAsync(TokenUrl, null, refused)).QueryInt("result_code", 0));
        }
    }
}
