using System;
using System.IO;

namespace FastReport.Olap.Web
{
    /// <summary>
    /// Event arguments used to save report after design.
    /// </summary>
    public class SaveDesignedReportEventArgs : EventArgs
    {
        /// <summary>
        /// The stream to save report to.
        /// </summary>
        public Stream Stream;
    }
}
