/*
 * ASP.NET Core middleware that sends requests under the configured base path to the FastCube
 * controllers. Invoke asks RequestFastCubeController whether the request was handled, and passes
 * it to the next middleware only if it was not. Requests outside the base path fall through
 * untouched. Inside the base path, the optional Authorize callback runs first, and a false result
 * ends the request with 401. Otherwise each controller is tried in a fixed order until one reports
 * that it handled the request.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using FastReport.Olap.Slice;
using FastReport.Olap.Web.Controllers;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Primitives;

namespace FastReport.Olap.Web
{
    class FastCubeMiddleware
    {
        private readonly RequestDelegate next;

        public FastCubeMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(HttpContext httpContext)
        {
            bool handled = await RequestFastCubeController(httpContext);

            if (!handled)
                await next.Invoke(httpContext);
        }

        private async Task<bool> RequestFastCubeController(HttpContext httpContext)
        {
            if (!httpContext.Request.Path.StartsWithSegments(WebUtils.ToUrl(FastCubeGlobal.FastCubeOptions.RouteBasePath)))
                return false;

            // A null Authorize callback allows every request, because ?? true turns the missing
            // result into true.
            if(!(FastCubeGlobal.FastCubeOptions.Authorize?.Invoke(httpContext.Request) ?? true))
            {
                await new Microsoft.AspNetCore.Mvc.UnauthorizedResult().ExecuteResultAsync(new Microsoft.AspNetCore.Mvc.ActionContext(httpContext, new RouteData(), new ActionDescriptor()));                
                return true;
            }

            // New instances are created for every request, and the order matters: the first
            // controller whose OnRequest returns true stops the loop.
            BaseController[] controllers = new BaseController[] {
                new ResourceController(),
                new CubeGridController(),
                new SliceGridController(),
                new ProviderController()
             };

            foreach (BaseController controller in controllers)
            {
                if (await controller.OnRequest(httpContext))
                    return true;
            }

            return false;
        }
    }

}
