/*
 * Exposes fixed flags: FullTrust and WebMode always report true.
 */
namespace FastReport.Olap.Utils
{
  class Config
  {
    public static bool FullTrust { get { return true; } }

    #region WebMode variables
    public static bool WebMode { get { return true; } set { } }
    #endregion
  }
}
