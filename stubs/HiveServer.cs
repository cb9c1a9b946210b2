// Stand-in for the game platform's auth server and server API, which can't be reached from here.
// A caller puts it under HttpX.Client2 as the handler of an HttpClient, so every request of HttpH
// and HiveApi is answered on this machine: it issues random access tokens for the credentials it
// was created with, checks them on each API call and echoes the request's JSON.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace ETModel
{
    public class HiveServer : HttpMessageHandler
    {
        private readonly string appId;
        private readonly string clientId;
        private readonly string clientSecret;
        private readonly ConcurrentDictionary<string, bool> tokens = new ConcurrentDictionary<string, bool>();

        public HiveServer(string appId, string clientId, string clientSecret)
        {
            this.appId = appId;
            this.clientId = clientId;
            this.clientSecret = clientSecret;
        }

        /// <summary>
        /// Forgets every token issued, as when the platform drops them early.
        /// </summary>
        public void RevokeTokens()
        {
            tokens.Clear();
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            JsonNode body = JsonNode.Parse(await request.Content.ReadAsStringAsync(cancellationToken));
            if (request.Method == HttpMethod.Post && request.RequestUri.AbsolutePath.EndsWith("/oauth/token"))
            {
                if ((string)body["appid"] != appId || (string)body["client_id"] != clientId || (string)body["client_secret"] != clientSecret
                    || (string)body["grant_type"] != "client_credentials")
                {
                    return Answer(HttpStatusCode.Unauthorized, new JsonObject { ["result_code"] = 401, ["result_msg"] = "invalid client credentials" });
                }
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = true;
                return Answer(HttpStatusCode.OK, new JsonObject { ["result_code"] = 0, ["data"] = new JsonObject { ["access_token"] = token } });
            }
            if (request.Headers.TryGetValues("X-Access-Token", out var values))
            {
                if (!tokens.ContainsKey(string.Join(",", values)))
                {
                    var rejected = new JsonObject { ["result_code"] = 2405, ["result_msg"] = "access token not issued or revoked" };
                    return Answer(HttpStatusCode.OK, new JsonObject { ["result_code"] = 0, ["token_validation"] = rejected });
                }
                var valid = new JsonObject { ["result_code"] = 0, ["result_msg"] = "valid" };
                return Answer(HttpStatusCode.OK, new JsonObject { ["result_code"] = 0, ["token_validation"] = valid, ["data"] = body });
            }
            if (request.Headers.Authorization == null)
            {
                return Answer(HttpStatusCode.Unauthorized, new JsonObject { ["result_code"] = 401, ["result_msg"] = "no authorization" });
            }
            return Answer(HttpStatusCode.OK, new JsonObject
            {
                ["result_code"] = 0,
                ["authorization"] = request.Headers.Authorization.ToString(),
                ["iscrypt"] = request.Headers.Contains("ISCRYPT"),
                ["data"] = body,
            });
        }

        private static HttpResponseMessage Answer(HttpStatusCode status, JsonObject json)
        {
            return new HttpResponseMessage(status) { Content = new StringContent(json.ToJsonString(), Encoding.UTF8, "application/json") };
        }
    }
}
