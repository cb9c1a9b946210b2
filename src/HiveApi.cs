/*
 * Gets OAuth access tokens by the client-credentials grant and uses them to post JSON to a remote
 * server API. It keeps one cached token per environment: index 0 is live and index 1 is sandbox,
 * in both s_Tokens and s_Credentials. PostAsync calls PostInnerAsync, which takes a token from
 * GetAccessTokenAsync and sends the request through HttpH.PostJsonAccessTokenAsync. If the reply's
 * token_validation result code is in s_RefreshCodes, the call is repeated once with a freshly
 * issued token. The cache is static and shared by every caller in the process.
 */
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using ETModel;

namespace ETHotfix
{
    public static class HiveApi
    {
        public const int GameIndex = 3066;

        private const string OAUTH_TOKEN_URL = "https://auth.qpyou.cn/oauth/token";
        private const string OAUTH_TOKEN_SANDBOX_URL = "https://sandbox-auth.qpyou.cn/oauth/token";
        private const string OAUTH_APP_ID = "YOUR_APP_ID";

        private const string OAUTH_CLIENT_ID = "";
        private const string OAUTH_CLIENT_SECRET = "";
        private const string OAUTH_PUBLIC_KEY = "";

        private const string OAUTH_SANDBOX_CLIENT_ID = "YOUR_SANDBOX_CLIENT_ID";
        private const string OAUTH_SANDBOX_CLIENT_SECRET = "YOUR_SANDBOX_CLIENT_SECRET";
        private const string OAUTH_SANDBOX_PUBLIC_KEY = "YOUR_SANDBOX_PUBLIC_KEY";

        /// <summary>
        /// The cache treats a token as expiring 300 seconds before the assumed 3600-second
        /// lifetime, so a token is reused for 3300 seconds after issue. The lifetime comes from
        /// this constant, not from the token response.
        /// </summary>
        private const int TOKEN_LIFETIME = 3600;
        private const int TOKEN_REFRESH_MARGIN = 300;

        /// <summary>
        /// These are the token_validation result codes that make PostAsync reissue the token and
        /// retry; any other code is returned to the caller unchanged.
        /// </summary>
        private static readonly HashSet<int> s_RefreshCodes = new HashSet<int> { 2405, 2407, 2408 };

        /* 按 environment 区分的凭证与 token 缓存：0 = 正式服 / 1 = 测试服（沙盒） */
        private static readonly TokenCache[] s_Tokens = { new TokenCache(), new TokenCache() };
        private static readonly Credential[] s_Credentials =
        {
            new Credential(OAUTH_CLIENT_ID, OAUTH_CLIENT_SECRET, OAUTH_PUBLIC_KEY),
            new Credential(OAUTH_SANDBOX_CLIENT_ID, OAUTH_SANDBOX_CLIENT_SECRET, OAUTH_SANDBOX_PUBLIC_KEY),
        };

        private class Credential
        {
            public readonly string ClientId;
            public readonly string ClientSecret;
            public readonly string PublicKey;
            public Credential(string clientId, string clientSecret, string publicKey)
            {
                ClientId = clientId;
                ClientSecret = clientSecret;
                PublicKey = publicKey;
            }
        }

        private class TokenCache
        {
            public string Token;
            public DateTime ExpireAt;

            /// <summary>
            /// A cached token is reusable only while it is non-empty and the current UTC time is
            /// before ExpireAt.
            /// </summary>
            public bool IsValid => !string.IsNullOrEmpty(Token) && DateTime.UtcNow < ExpireAt;
        }

        /// <summary>获取 access_token（按 environment：true=测试服沙盒 / false=正式服），缓存不足 5 分钟或 forceRefresh=true 时重新签发</summary>
        public static async ETTask<string> GetAccessTokenAsync(bool sandbox, bool forceRefresh = false)
        {
            TokenCache cache = s_Tokens[sandbox ? 1 : 0];
            // forceRefresh bypasses even a still-valid cached token; PostAsync's retry uses it
            // after the server has rejected the cached one.
            if (!forceRefresh && cache.IsValid)
                return cache.Token;

            Credential credential = s_Credentials[sandbox ? 1 : 0];
            // Missing credentials log an error and return null without sending a request, and
            // PostInnerAsync then returns null as well.
            if (string.IsNullOrEmpty(credential.ClientId) || string.IsNullOrEmpty(credential.ClientSecret))
            {
                Log.Error($"[HiveApi] 未设置{(sandbox ? "测试服（沙盒）" : "正式服")} OAuth Client ID / Client Secret，Hive Server API 调用将失败");
                return null;
            }

            DData data = new DData(4);
            data.Set("appid", OAUTH_APP_ID);
            data.Set("grant_type", "client_credentials");
            data.Set("client_id", credential.ClientId);
            data.Set("client_secret", credential.ClientSecret);

            string url = sandbox ? OAUTH_TOKEN_SANDBOX_URL : OAUTH_TOKEN_URL;
            // The token request carries no access token header, and passing true for iscrypt adds
            // the ISCRYPT header.
            string text = await HttpH.PostJsonAccessTokenAsync(url, null, Serializer.JsonText.Serialize(data, false), null, true);
            if (string.IsNullOrEmpty(text))
            {
                Log.Error($"[HiveApi] issue oauth token fail: empty response from {url}");
                return null;
            }
            try
            {
                DData response = new DData(text);
                int code = response.QueryInt("result_code", 0);
                string token = response.QueryData("data")?.QueryString("access_token", null);
                // Success needs both result_code 0 and a non-empty data.access_token. On any
                // failure the cache is left untouched, so a forced refresh that fails keeps the
                // old token for later calls.
                if (code != 0 || string.IsNullOrEmpty(token))
                {
                    Log.Error($"[HiveApi] issue oauth token fail: {code}-{response.QueryString("result_msg", null)} ({url}, appid:{OAUTH_APP_ID}, client_id:{credential.ClientId})");
                    return null;
                }
                cache.Token = token;
                cache.ExpireAt = DateTime.UtcNow.AddSeconds(TOKEN_LIFETIME - TOKEN_REFRESH_MARGIN);
                Log.Info($"[HiveApi] oauth token issued ({(sandbox ? "sandbox" : "live")}), refresh after {cache.ExpireAt:u}");
                return token;
            }
            catch (Exception e)
            {
                // Unparsable response text ends up here, and the raw text is logged together with
                // the exception.
                Log.Error($"[HiveApi] issue oauth token fail: {text}--{e}");
                return null;
            }
        }

        /// <summary>POST application/json 到 Hive Server API；environment 由 sandbox 决定（true=测试服沙盒 / false=正式服），遇到 token 失效错误码时自动签发新 token 重试一次</summary>
        public static async ETTask<string> PostAsync(string url, string jsonText, bool sandbox, bool iscrypt = true)
        {
            string text = await PostInnerAsync(url, jsonText, sandbox, iscrypt, false);
            // There is at most one retry, and the second reply is returned whatever it contains. A
            // null reply, from a failed token or a failed request, is not retried.
            if (NeedRefreshToken(text))
            {
                Log.Warning("[HiveApi] access token rejected, reissue and retry: " + url + " => " + text);
                text = await PostInnerAsync(url, jsonText, sandbox, iscrypt, true);
            }
            return text;
        }

        private static async ETTask<string> PostInnerAsync(string url, string jsonText, bool sandbox, bool iscrypt, bool forceRefresh)
        {
            string token = await GetAccessTokenAsync(sandbox, forceRefresh);
            if (string.IsNullOrEmpty(token))
                return null;

            return await HttpH.PostJsonAccessTokenAsync(url, token, jsonText, null, iscrypt);
        }

        /// <summary>返回内嵌 token 验证状态码（token_validation.result_code），解析失败返回 0</summary>
        public static int GetTokenValidationCode(DData response)
        {
            // A null response, a missing token_validation object or a missing result_code all give
            // 0.
            return response?.QueryData("token_validation")?.QueryInt("result_code", 0) ?? 0;
        }

        /// <summary>便于日志记录的 token 验证状态文本</summary>
        public static string DescribeTokenValidation(DData response)
        {
            DData tv = response?.QueryData("token_validation");
            if (tv == null)
                return "token_validation:-";
            return $"token_validation:{tv.QueryInt("result_code", 0)}-{tv.QueryString("result_msg", null)}";
        }

        private static bool NeedRefreshToken(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            try
            {
                // Any parse error counts as no refresh, so non-JSON replies pass straight through
                // to the caller.
                return s_RefreshCodes.Contains(GetTokenValidationCode(new DData(text)));
            }
            catch
            {
                return false;
            }
        }
    }
}
