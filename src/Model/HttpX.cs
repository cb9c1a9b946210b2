using System.Net.Http;

namespace ETModel
{
    public static class HttpX
    {
        /// <summary>
        /// The one shared client. A caller may hand in a client of its own.
        /// </summary>
        public static HttpClient Client2 { get; set; } = new HttpClient();
    }
}
