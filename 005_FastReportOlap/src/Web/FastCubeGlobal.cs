/*
 * Holds process-wide static state: a hosting environment, which starts as null, and the shared
 * FastCube options.
 */
using Microsoft.AspNetCore.Hosting;

namespace FastReport.Olap.Web
{
    class FastCubeGlobal
    {
        internal static IHostingEnvironment HostingEnvironment = null;
        internal static FastCubeOptions FastCubeOptions = new FastCubeOptions();
    }
}
