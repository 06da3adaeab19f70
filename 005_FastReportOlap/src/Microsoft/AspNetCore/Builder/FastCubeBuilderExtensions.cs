/*
 * Adds the grid middleware to an ASP.NET Core pipeline, after storing web mode, the hosting
 * environment and the configured options in process-wide static state that the middleware and
 * other code read.
 */
using System;
using FastReport.Olap.Utils;
using FastReport.Olap.Web;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace Microsoft.AspNetCore.Builder
{
    public static class FastCubeBuilderExtensions
    {
        public static IApplicationBuilder UseFastCube(this IApplicationBuilder app, Action<FastCubeOptions> setupAction = null)
        {
            var options = new FastCubeOptions();
            // A null setup action leaves the options at their defaults.
            setupAction?.Invoke(options);
            Config.WebMode = true;

            FastCubeGlobal.HostingEnvironment = (IHostingEnvironment)app.ApplicationServices.GetService(typeof(IHostingEnvironment));
            FastCubeGlobal.FastCubeOptions = options;
            
            return app.UseMiddleware<FastCubeMiddleware>();
        }
    }
}
