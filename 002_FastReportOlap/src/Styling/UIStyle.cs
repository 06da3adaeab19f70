namespace FastReport.Olap.Styling
{
  /// <summary>
  /// Specifies the display style for OLAP pivot grid dialog forms.
  /// </summary>
  public enum UIStyle
  {
    /// <summary>
    /// Office 2003
    /// </summary>
    Office2003,
    
    /// <summary>
    /// Office 2007 - Blue
    /// </summary>
    Office2007Blue,
    
    /// <summary>
    /// Office 2007 - Silver
    /// </summary>
    Office2007Silver,
    
    /// <summary>
    /// Office 2007 - Black
    /// </summary>
    Office2007Black,
    
    /// <summary>
    /// Office 2010 - Blue
    /// </summary>
    Office2010Blue,
    
    /// <summary>
    /// Office 2010 - Silver
    /// </summary>
    Office2010Silver,
    
    /// <summary>
    /// Office 2010 - Black
    /// </summary>
    Office2010Black,
    
    /// <summary>
    /// Office 2013
    /// </summary>
    Office2013,
    
    /// <summary>
    /// Visual Studio 2005
    /// </summary>
    VisualStudio2005,
    
    /// <summary>
    /// Visual Studio 2010
    /// </summary>
    VisualStudio2010,

    /// <summary>
    /// Visual Studio 2012 - Light
    /// </summary>
    VisualStudio2012Light,
    
    /// <summary>
    /// Glass (Vista and newer)
    /// </summary>
    VistaGlass
  }
}
