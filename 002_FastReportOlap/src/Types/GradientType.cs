namespace FastReport.Olap.Types
{
  /// <summary>
  /// Fill of a style: solid (None) or a gradient from the fill colour to the gradient colour. The
  /// order is the order of the style editor's list, and the value is saved as an integer.
  /// </summary>
  public enum GradientType
  {
    None,
    Horizontal,
    Vertical,
    HorizontalCenter,
    VerticalCenter,
    Diagonal1,
    Diagonal2,
    Diagonal1Center,
    Diagonal2Center,
    Corner1,
    Corner2,
    Corner3,
    Corner4,
    Center
  }
}
