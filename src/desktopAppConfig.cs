using System.Net.Http;

namespace zenlelix
{
    public static class desktopAppConfig
    {
        public const string verversionUrl = "https://backoffice.example/version.json";
        /// <summary>
        /// BaseUrl has no trailing slash; callers append paths that start with "/".
        /// </summary>
        public const string BaseUrl = "https://backoffice.example";
        public const string ApiKey = "YOUR_API_KEY";
        public static readonly HttpClient Client = new HttpClient();
    }
}
