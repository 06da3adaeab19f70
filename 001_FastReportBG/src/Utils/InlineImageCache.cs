using System.Collections.Generic;
using System.Drawing;

namespace FastReport.BG.Utils
{
    /// <summary>
    /// Images shown inline by the HTML text renderer, kept by their source name.
    /// </summary>
    public class InlineImageCache : Dictionary<string, Image>
    {
    }
}
