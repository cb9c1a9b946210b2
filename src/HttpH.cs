/*
 * Wraps the shared HttpClient from HttpX.Client2 in four POST helpers. Each sends a UTF-8
 * application/json body and returns the response text, or logs and returns null when an exception
 * is thrown. They differ in the Authorization header (raw value, Bearer, or none), in the extra
 * ISCRYPT header, and in how HTTP errors are handled. Three of them call EnsureSuccessStatusCode,
 * so a non-2xx status becomes an exception and a null result. PostJsonAccessTokenAsync instead
 * logs a warning and still returns the body, which lets HiveApi read error codes from failed
 * replies.
 */
using System;
using MongoDB.Driver;
using ETModel;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ETHotfix
{
    public class HttpH
    {
        public static HttpClient Client => HttpX.Client2;

        public static async ETTask<string> PostJsonAsync(string url, string secret, string jsonText)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { 
                    Content = new StringContent(jsonText, System.Text.Encoding.UTF8, "application/json")
                };
                // The whole secret becomes the Authorization scheme with no parameter, so the
                // header carries the secret alone, without a Bearer prefix.
                request.Headers.Authorization = new AuthenticationHeaderValue(secret);
                request.Headers.Add("ISCRYPT", "0");
                using (HttpResponseMessage response = await Client.SendAsync(request))
                {
                    // The body is read inside the using block, before the response is disposed.
                    return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        public static async ETTask<string> PostJsonBearerAsync(string url, string secret, string jsonText)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { 
                    Content = new StringContent(jsonText, System.Text.Encoding.UTF8, "application/json")
                };
                // Sends the header as "Bearer" followed by the secret.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", secret);
                request.Headers.Add("ISCRYPT", "0");
                using (HttpResponseMessage response = await Client.SendAsync(request))
                {
                    return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        public static async ETTask<string> PostJsonAccessTokenAsync(string url, string accessToken, string jsonText, string authorization = null, bool iscrypt = true)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) {
                    Content = new StringContent(jsonText, System.Text.Encoding.UTF8, "application/json")
                };
                if (!string.IsNullOrEmpty(authorization))
                    request.Headers.Authorization = new AuthenticationHeaderValue(authorization);
                // Each header is added only when it has a value. A null or empty accessToken or
                // authorization is skipped, so HiveApi's token request goes out with neither.
                if (!string.IsNullOrEmpty(accessToken))
                    request.Headers.Add("X-Access-Token", accessToken);
                if (iscrypt)
                    request.Headers.Add("ISCRYPT", "0");
                using (HttpResponseMessage response = await Client.SendAsync(request))
                {
                    // The body is read before the status is checked, so error replies come back as
                    // text instead of null.
                    string text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        Log.Warning($"[HttpH] {url} => {(int)response.StatusCode} {response.ReasonPhrase}: {text}");
                    return text;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Works like PostJsonBearerAsync but without the ISCRYPT header.
        /// </summary>
        public static async ETTask<string> PostJsonBearerNoScryptAsync(string url, string secret, string jsonText)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { 
                    Content = new StringContent(jsonText, System.Text.Encoding.UTF8, "application/json")
                };
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", secret);
                using (HttpResponseMessage response = await Client.SendAsync(request))
                {
                    return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                return null;
            }
        }
    }
}
