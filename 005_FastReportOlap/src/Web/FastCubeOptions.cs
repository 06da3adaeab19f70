/*
 * Settings that the middleware and grids read through FastCubeGlobal: the URL prefix the
 * middleware intercepts, an optional per-request authorization check, and a cache duration in
 * minutes.
 */
using Microsoft.AspNetCore.Http;
using System;

namespace FastReport.Olap.Web
{
    public class FastCubeOptions
    {
        public string RouteBasePath { get; set; } = "/_fc";

        /// <summary>
        /// Authorize method is triggered to check if the current user has permission to access the data, otherwise an unauthorized result is returned.
        /// </summary>
        public Func<HttpRequest, bool> Authorize { get; set; } = null;

        /// <summary>
        /// Duration to cache the data, in minutes.
        /// </summary>
        public int CacheDuration { get; set; } = 15;
    }
}
