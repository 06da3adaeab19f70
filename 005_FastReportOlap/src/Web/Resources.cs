using System.IO;
using System.Threading.Tasks;

namespace FastReport.Olap.Web
{
    /// <summary>
    /// The JS client and images of the web grids, embedded from src/Web/Resources.
    /// </summary>
    class Resources
    {
        private const string Prefix = "FastReport.Olap.Web.Resources.";

        public static Resources Instance { get; } = new Resources();

        /// <summary>
        /// The bytes of the named resource, or null when there is none.
        /// </summary>
        public async Task<byte[]> GetBytes(string resourceName)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream(Prefix + resourceName))
            {
                if (stream == null)
                    return null;
                MemoryStream result = new MemoryStream();
                await stream.CopyToAsync(result);
                return result.ToArray();
            }
        }
    }
}
