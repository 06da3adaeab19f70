namespace FastReport.BG.Common
{
  using System;
  using System.ComponentModel;

  /// <summary>
  /// Contains settings for tips appearance and behavior.
  /// </summary>
  public class ToolTipOptions
  {
    private Boolean enable = true;
    private Boolean showLegend = true;
    /// <summary>
    /// Template is a composite format string with two placeholders, {0} and {1}.
    /// </summary>
    private String template = "{0}: {1}";

    /// <summary>
    /// Gets or sets whether to enable display of tips.
    /// </summary>
    [DefaultValue(true)]
    [Category("Behavior")]
    public Boolean Enable
    {
      get { return enable; }
      set { enable = value; }
    }

    /// <summary>
    /// Template searched by element values.
    /// </summary>
    [DefaultValue("{0}: {1}")]
    [Category("Data")]
    public String Template
    {
      get { return template; }
      set { template = value; }
    }

    /// <summary>
    /// Gets or sets whether such prompts as to show the color of the element.
    /// </summary>
    [DefaultValue(true)]
    [Category("Behavior")]
    public Boolean ShowLegend
    {
      get { return showLegend; }
      set { showLegend = value; }
    }
  }
}
