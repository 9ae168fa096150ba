using System.Configuration;
using System.Net.Http;

namespace zenlelix
{
    public static class desktopAppConfig
    {
        public const string verversionUrl = "https://backoffice.example/version.json";
        /// <summary>
        /// BaseUrl has no trailing slash; callers append paths that start with "/". All three are
        /// read from the appSettings of the program's App.config.
        /// </summary>
        public static readonly string BaseUrl = ConfigurationManager.AppSettings["BaseUrl"];
        public static readonly string ApiKey = ConfigurationManager.AppSettings["ApiKey"];
        public static readonly string DefaultAdminPassword = ConfigurationManager.AppSettings["DefaultAdminPassword"];
        public static readonly HttpClient Client = new HttpClient();
    }
}
