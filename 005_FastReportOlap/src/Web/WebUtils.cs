using Microsoft.AspNetCore.Http;

namespace FastReport.Olap.Web
{
    static class WebUtils
    {
        /// <summary>
        /// The route base path as an absolute URL path without a trailing slash: "_fc", "/_fc" and
        /// "/_fc/" all give "/_fc".
        /// </summary>
        public static PathString ToUrl(string routeBasePath)
        {
            return new PathString("/" + (routeBasePath ?? "").Trim().Trim('/'));
        }

        public static bool IsNullOrWhiteSpace(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
