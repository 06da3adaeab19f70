using System;
using System.Drawing;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Styling
{
  /// <summary>
  /// Represents a custom style.
  /// </summary>
  public class Style
  {
    /// <summary>
    /// The owner is kept only as a reference; the constructor subscribes the owning list to Changed
    /// through InternalSetStyle, not through this field.
    /// </summary>
    private CustomStyles owner;
    internal int index;
    private Color textColor = Color.Empty;
    private Color fillColor = Color.Empty;
    private Color gradientColor = Color.Empty;
    private Font font;
    private GradientType gradientType;

    /// <summary>
    /// Occurs when style is changed.
    /// </summary>
    public event EventHandler Changed;

    /// <inheritdoc/>
    public Style(CustomStyles owner)
    {
      this.owner = owner;
    }

    private void LoadFont(XmlItem item)
    {
      byte charset = (byte)item.GetIntProp("Charset");
      string name = item.GetProp("Name");
      int size = item.GetIntProp("Size");
      FontStyle style = VCLTypeConverter.GetNetFontStyle((VCLTypeConverter.VCLFontStyle)item.GetIntProp("Style"));

      // The size is rebuilt in points from a whole number, so a fractional size saved earlier
      // comes back rounded.
      font = new Font(name, size, style, GraphicsUnit.Point, charset);
    }

    private void SaveFont(XmlItem item)
    {
      item.Name = "FONT";
      item.SetProp("Name", font.Name);
      // Size is stored rounded to whole points, so 10.5 pt is saved as 11 and reloads as 11 pt.
      item.SetIntProp("Size", (int)Math.Round(font.SizeInPoints));
      // Charset is not written here, so LoadFont reads whatever the item holds for Charset, and a
      // missing value becomes a zero charset.
      item.SetIntProp("Style", Convert.ToInt32(VCLTypeConverter.GetVCLFontStyle(font.Style)));
    }

    protected static Color LoadColor(XmlItem item, String propName)
    {
      // The Alpha property is preferred because it keeps the full ARGB value and can mark an empty
      // color; older items without it fall back to the VCL color value.
      if (item.PropExists(propName + "Alpha"))
      {
        int alpha = item.GetIntProp(propName + "Alpha");
        // An alpha value of zero means the color was empty when saved, so it loads as Color.Empty
        // rather than as transparent black.
        if (alpha != 0)
          return Color.FromArgb(alpha);
        return Color.Empty;
      }
      else
        return VCLTypeConverter.GetNetColor((uint)item.GetIntProp(propName)); 
    }

    protected static void SaveColor(XmlItem item, String propName, Color color)
    {
      // Both forms are written so that readers of either property can load the color; an empty
      // color stores zero in the Alpha property.
      item.SetIntProp(propName + "Alpha", color.IsEmpty ? 0 : color.ToArgb());
      item.SetIntProp(propName, VCLTypeConverter.GetVCLColor(color));
    }

    /// <summary>
    /// Loads the style from an XmlItem.
    /// </summary>
    /// <param name="item">An XmlItem to load from.</param>
    public void Load(XmlItem item)
    {
      // Items with any other name are ignored and the style is left unchanged.
      if (item.Name != "STYLE")
        return;

      // Loading goes through the property setters, so Changed can fire once for each value that
      // differs.
      TextColor = LoadColor(item, "TextColor");
      FillColor = LoadColor(item, "FillColor");
      GradientColor = LoadColor(item, "GradientColor");
      GradientType = (GradientType)item.GetIntProp("GradientDirection");
      
      // The font is set directly in the field and raises no Changed event, unlike the colors
      // above. A style saved without a font has none.
      if (item.Find("FONT") >= 0)
        LoadFont(item.FindItem("FONT"));
      else
        font = null;
    }

    /// <summary>
    /// Saves the style to an XmlItem.
    /// </summary>
    /// <param name="item">An XmlItem to save to.</param>
    public void Save(XmlItem item)
    {
      item.Name = "STYLE";
      SaveColor(item, "TextColor", TextColor);
      SaveColor(item, "FillColor", FillColor);
      SaveColor(item, "GradientColor", GradientColor);
      item.SetIntProp("GradientDirection", Convert.ToInt32(GradientType));

      // The font is written as a new child item, so saving twice into the same item adds a second
      // FONT child. A style without a font writes none.
      if (font != null)
        SaveFont(item.Add());
    }

    /// <summary>
    /// Returns true if fonts are same.
    /// </summary>
    protected bool SameFont(Font f)
    {
      // Reference equality covers the case where both fonts are null; otherwise Font.Equals
      // compares by value.
      return f == font || (f != null && f.Equals(font));
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
      if (!(obj is Style))
        return false;

      Style other = obj as Style;
      return textColor == other.textColor &&
        fillColor == other.fillColor &&
        gradientColor == other.gradientColor && 
        gradientType == other.gradientType &&
        SameFont(other.font);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      // The same fields are combined here as in Equals, so two equal styles give the same hash.
      return textColor.GetHashCode() ^ fillColor.GetHashCode() ^ gradientColor.GetHashCode() ^ gradientType.GetHashCode() ^ (font != null ? font.GetHashCode() : 0);
    }

    /// <summary>
    /// Raises the <b>Changed</b> event.
    /// </summary>
    protected virtual void DoChange()
    {
      if (Changed != null)
        Changed(this, new EventArgs());
    }

    /// <summary>
    /// Assigns a style from another one.
    /// </summary>
    /// <param name="source">A source to assign from.</param>
    public virtual void Assign(Style source)
    {
      // Fields are copied directly so that one Changed event is raised at the end rather than one
      // per field.
      textColor = source.textColor;
      fillColor = source.fillColor;
      gradientColor = source.gradientColor;
      gradientType = source.gradientType;
      // The Font instance is shared with the source, not copied.
      font = source.font;
      DoChange();
    }

    /// <summary>
    /// Merges this style with another one.
    /// </summary>
    /// <param name="style">Style to merge with.</param>
    public virtual void MergeWith(Style style)
    {
      // Empty colors and GradientType.None in the source mean "not set" and leave this style's
      // values as they are, so a lighter style can be layered over a base one.
      bool changed = false;
      if (!style.textColor.IsEmpty)
      {
        textColor = style.textColor;
        changed = true;
      }

      if (!style.fillColor.IsEmpty)
      {
        fillColor = style.fillColor;
        changed = true;
      }

      if (!style.gradientColor.IsEmpty)
      {
        gradientColor = style.gradientColor;
        changed = true;
      }

      if (style.gradientType != GradientType.None)
      {
        gradientType = style.gradientType;
        changed = true; // assume that this gradient type (higher priority) is different than the default
      }

      // Unlike the colors, a null font in the source does replace a non-null font here.
      if (!SameFont(style.font))
      {
        font = style.font;
        changed = true;
      }

      if (changed)
        DoChange();
    }

    /// <summary>
    /// Sets values without raising Changed; used while defaults are filled in during construction,
    /// before anyone can be listening.
    /// </summary>
    internal void Update(Color TextColor, Color FillColor, Color GradientColor, GradientType GradientType)
    {
      this.textColor = TextColor;
      this.fillColor = FillColor;
      this.gradientColor = GradientColor;
      this.gradientType = GradientType;
    }

    /// <summary>
    /// Gets a style index.
    /// </summary>
    public int Index
    {
      get { return index; }
    }

    /// <summary>
    /// Gets or sets the style font.
    /// </summary>
    public Font Font
    {
      get { return font; }
      set
      {
        if (!SameFont(value))
        {
          font = value;
          DoChange();
        }
      }
    }

    /// <summary>
    /// Gets or sets the text color.
    /// </summary>
    public Color TextColor
    {
      get { return textColor; }
      set
      {
        if (textColor != value)
        {
          textColor = value;
          DoChange();
        }
      }
    }

    /// <summary>
    /// Gets or sets the fill color.
    /// </summary>
    public Color FillColor
    {
      get { return fillColor; }
      set
      {
        if (fillColor != value)
        {
          fillColor = value;
          DoChange();
        }
      }
    }

    /// <summary>
    /// Gets or sets the gradient color.
    /// </summary>
    public Color GradientColor
    {
      get { return gradientColor; }
      set
      {
        if (gradientColor != value)
        {
          gradientColor = value;
          DoChange();
        }
      }
    }

    /// <summary>
    /// Gets or sets the gradient type.
    /// </summary>
    public GradientType GradientType
    {
      get { return gradientType; }
      set
      {
        if (gradientType != value)
        {
          gradientType = value;
          DoChange();
        }
      }
    }
  }

  /// <summary>
  /// Represents a list of styles.
  /// </summary>
  public abstract class CustomStyles
  {
    /// <summary>
    /// Occurs when any one of styles is changed.
    /// </summary>
    public event EventHandler Changed;

    /// <summary>
    /// Gets or sets a style.
    /// </summary>
    public abstract Style this[int Index] {get; set;}
    
    /// <summary>
    /// Gets an index of the first style.
    /// </summary>
    public abstract int FirstIndex {get;}
    
    /// <summary>
    /// Gets an index of the last style.
    /// </summary>
    public abstract int LastIndex {get;}

    /// <inheritdoc/>
    public CustomStyles()
    {
      // Storage must exist before styles are set, and FirstIndex and LastIndex must work at this
      // point, because they are read from virtual members before a derived constructor has run.
      prepareStyles();
      for (int i = FirstIndex; i <= LastIndex; i++)
        InternalSetStyle(i, new Style(this));
      // Defaults are applied only after every slot holds a Style, since derived classes read
      // styles by index.
      SetDefaultValues();
    }

    /// <summary>
    /// Internal use only.
    /// </summary>
    protected virtual void InternalSetStyle(int index, Style style)
    {
      // Each style forwards its Changed event to this list, so any single change raises the list's
      // Changed.
      style.index = index;
      style.Changed += new EventHandler(StyleChanged);
    }

    /// <summary>
    /// A callback method: raises the <b>Changed</b> event.
    /// </summary>
    protected virtual void StyleChanged(object sender, EventArgs e)
    {
      DoChange();
    }

    /// <summary>
    /// Sets default styles.
    /// </summary>
    protected virtual void SetDefaultValues()
    {
    }

    /// <summary>
    /// Creates styles.
    /// </summary>
    protected virtual void prepareStyles()
    {
    }

    /// <summary>
    /// Gets a style name.
    /// </summary>
    /// <param name="Index">Style index.</param>
    /// <returns>A style name.</returns>
    public virtual String GetStyleName(int Index)
    {
      return Index.ToString();
    }

    /// <summary>
    /// Assigns the styles from another list.
    /// </summary>
    /// <param name="source">A source to assign from.</param>
    public void Assign(CustomStyles source)
    {
      // Only indexes present in both lists are copied; extra styles in either list are left
      // untouched.
      for (int i = FirstIndex; i <= Math.Min(LastIndex, source.LastIndex); i++)
        this[i].Assign(source[i]);
    }

    /// <summary>
    /// Raises the <b>Changed</b> event. 
    /// </summary>
    protected void DoChange()
    {
      if (Changed != null)
        Changed(this, new EventArgs());
    }
  }

  /// <summary>
  /// Represents a list of grid styles.
  /// </summary>
  public class GridStyles : CustomStyles
  {
    static String[] styleNames = new String[]{
      "Strings,sCaptionArea",
      "Strings,sHeaderArea",
      "Strings,sHeaderCells",
      "Strings,sDataArea",
      "Strings,sDataCells",
      "Strings,sDataCellsTotals",
      "Strings,sDataCellsSelected",
      "Strings,sActiveDimension",
      "Strings,sInactiveDimension",
      "Strings,sMeasure",
      "Strings,sFieldsItem"
    };
    
    /// <summary>
    /// Caption area
    /// </summary>
    public const int gsCaptionArea = 0;
    
    /// <summary>
    /// Header area
    /// </summary>
    public const int gsHeaderArea = 1;
    
    /// <summary>
    /// Header cells
    /// </summary>
    public const int gsHeaderCell = 2;
    
    /// <summary>
    /// Data area
    /// </summary>
    public const int gsDataArea = 3;
    
    /// <summary>
    /// Data cells, normal state
    /// </summary>
    public const int gsDataCell = 4;
    
    /// <summary>
    /// Data cells, "Total" state
    /// </summary>
    public const int gsDataCellTotal = 5;
    
    /// <summary>
    /// Data cells, "Selected" state
    /// </summary>
    public const int gsDataCellSelected = 6;
    
    /// <summary>
    /// Active dimension
    /// </summary>
    public const int gsActiveDimension = 7;
    
    /// <summary>
    /// Inactive dimension
    /// </summary>
    public const int gsInactiveDimension = 8;
    
    /// <summary>
    /// Measure
    /// </summary>
    public const int gsMeasure = 9;

    /// <summary>
    /// Fields item
    /// </summary>
    public const int gsFieldsItem = 10;

    private Style[] styles;
    
    /// <inheritdoc/>
    protected override void prepareStyles()
    {
      // Called from the base constructor, so it must depend only on static data and not on
      // instance fields.
      styles = new Style[LastIndex + 1];
    }

    /// <inheritdoc/>
    public override Style this[int Index] 
    { 
      get{ return styles[Index]; }
      set 
      {
        // The setter copies values into the existing Style rather than replacing it, so the index
        // and event subscriptions stay in place.
        styles[Index].Assign(value);
      }
    }

    /// <inheritdoc/>
    public override int FirstIndex 
    {
      get { return gsCaptionArea; }
    }

    /// <inheritdoc/>
    public override int LastIndex 
    {
      // The number of styles comes from the name table, so every new gs constant needs a matching
      // name in styleNames in the same position.
      get { return styleNames.Length - 1; }
    }

    /// <inheritdoc/>
    protected override void InternalSetStyle(int index, Style style)
    {
      // The base version sets the style's index and forwards Changed to the list.
      styles[index] = style;
      base.InternalSetStyle(index, style);
    }

    /// <summary>
    /// Caption area style.
    /// </summary>
    public Style CaptionArea 
    {
      get { return styles[gsCaptionArea]; }
    }
    
    /// <summary>
    /// Header area style.
    /// </summary>
    public Style HeaderArea 
    {
      get { return styles[gsHeaderArea]; }
    }

    /// <summary>
    /// Header cell style.
    /// </summary>
    public Style HeaderCell 
    {
      get { return styles[gsHeaderCell]; }
    }
    
    /// <summary>
    /// Data area style.
    /// </summary>
    public Style DataArea 
    {
      get { return styles[gsDataArea]; }
    }

    /// <summary>
    /// Data cell default style
    /// </summary>
    public Style DataCell 
    {
      get { return styles[gsDataCell]; }
    }
    
    /// <summary>
    /// Data cell "total" style.
    /// </summary>
    public Style DataCellTotal 
    {
      get { return styles[gsDataCellTotal]; }
    }
    
    /// <summary>
    /// Data cell "selected" style.
    /// </summary>
    public Style DataCellSelected 
    {
      get { return styles[gsDataCellSelected]; }
    }
    
    /// <summary>
    /// Active dimension style.
    /// </summary>
    public Style ActiveDimension 
    {
      get { return styles[gsActiveDimension]; }
    }
    
    /// <summary>
    /// Inactive dimension style.
    /// </summary>
    public Style InactiveDimension 
    {
      get { return styles[gsInactiveDimension]; }
    }
    
    /// <summary>
    /// Measure style.
    /// </summary>
    public Style Measure 
    {
      get { return styles[gsMeasure]; }
    }

    /// <summary>
    /// Fields item highlighting style.
    /// </summary>
    public Style FieldsItem 
    {
      get { return styles[gsFieldsItem]; }
    }
    
    /// <inheritdoc/>
    public override string GetStyleName(int Index)
    {
      if (Index >= FirstIndex && Index <= LastIndex)
        return Res.Get(styleNames[Index]);
      else
        return base.GetStyleName(Index);
    }
  
    /// <inheritdoc/>
    protected override void SetDefaultValues()
    {
      Color infoBgColor = SystemColors.Info;
      Color infoTextColor = SystemColors.InfoText;

      // When the system info colors are identical, text would be invisible, so a pale yellow
      // background with black text is used instead.
      if (infoBgColor.ToArgb() == infoTextColor.ToArgb())
      {
        infoBgColor = Color.FromArgb(255, 255, 235);
        infoTextColor = Color.Black;
      }


      CaptionArea.Update(infoTextColor, infoBgColor, Color.Empty, FastReport.Olap.Types.GradientType.None);
      HeaderArea.Update(Color.Empty, Color.LightGray, Color.Empty, FastReport.Olap.Types.GradientType.None);
      HeaderCell.Update(Color.Empty, Color.LightGray, Color.Empty, FastReport.Olap.Types.GradientType.None);
      DataCell.Update(Color.Empty, Color.Empty, Color.Empty, FastReport.Olap.Types.GradientType.None);
      DataCellTotal.Update(infoTextColor, infoBgColor, Color.Empty, FastReport.Olap.Types.GradientType.None);
      DataCellSelected.Update(Color.White, Color.LightBlue, Color.Empty, FastReport.Olap.Types.GradientType.None);
      ActiveDimension.Update(Color.White, Color.LightBlue, Color.Empty, FastReport.Olap.Types.GradientType.None);
      InactiveDimension.Update(Color.Empty, Color.Gray, Color.Empty, FastReport.Olap.Types.GradientType.None);
      Measure.Update(Color.White, Color.LightGreen, Color.Empty, FastReport.Olap.Types.GradientType.None);
      FieldsItem.Update(Color.White, Color.LawnGreen, Color.Empty, FastReport.Olap.Types.GradientType.None);
    }
  }
}
