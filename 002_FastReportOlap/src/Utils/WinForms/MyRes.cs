namespace FastReport.Olap.Utils
{
  /// <summary>
  /// Reads the strings of one resource section: Get("key") is Res.Get("section,key"), and Get("")
  /// the section's own text.
  /// </summary>
  public class MyRes
  {
    private string section;

    public MyRes(string section)
    {
      this.section = section;
    }

    public string Get(string id)
    {
      return Res.Get(id == "" ? section : section + "," + id);
    }
  }
}
