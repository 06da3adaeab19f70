using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Routing;

namespace FastReport.Olap.Web.Controllers
{
    /// <summary>
    /// Base of the middleware's controllers: each handler is registered under a path below
    /// RouteBasePath, and OnRequest runs the one whose path matches and executes its result.
    /// </summary>
    abstract class BaseController
    {
        private readonly Dictionary<string, Func<Task<IActionResult>>> handlers =
            new Dictionary<string, Func<Task<IActionResult>>>(StringComparer.OrdinalIgnoreCase);

        protected HttpContext Context { get; private set; }

        protected HttpRequest Request => Context.Request;

        protected void RegisterHandler(string path, Func<Task<IActionResult>> handler)
        {
            handlers[path] = handler;
        }

        protected void RegisterHandler(string path, Func<IActionResult> handler)
        {
            handlers[path] = () => Task.FromResult(handler());
        }

        /// <summary>
        /// Returns false when no handler of this controller matches the request path.
        /// </summary>
        public async Task<bool> OnRequest(HttpContext httpContext)
        {
            if (!httpContext.Request.Path.StartsWithSegments(WebUtils.ToUrl(FastCubeGlobal.FastCubeOptions.RouteBasePath), out PathString rest)
                || !handlers.TryGetValue(rest.Value, out var handler))
                return false;

            Context = httpContext;
            IActionResult result = await handler();
            await result.ExecuteResultAsync(new ActionContext(httpContext, new RouteData(), new ActionDescriptor()));
            return true;
        }
    }
}
