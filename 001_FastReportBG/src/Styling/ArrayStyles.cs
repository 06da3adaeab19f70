using System;

namespace FastReport.BG.Styling
{
  /// <summary>
  /// A base class for array fixed-size styles collections.
  /// </summary>
  public abstract class ArrayStyles : StylesCollectionBase
  {
    #region Private Fields

    private Style[] styles;

    #endregion Private Fields

    #region Protected Methods

    /// <summary>
    /// In descenders preallocates internal array.
    /// </summary>
    protected override void prepareStyles()
    {
      // The array is sized LastIndex + 1 with no FirstIndex offset, so slots below FirstIndex stay
      // null.
      styles = new Style[LastIndex + 1];
    }

    /// <summary>
    /// Inserts a style into internal array.
    /// </summary>
    /// <param name="index">Position of new Style .</param>
    /// <param name="style">A new style.</param>
    protected override void InternalSetStyle(int index, Style style)
    {
      styles[index] = style;
      base.InternalSetStyle(index, style);
    }

    #endregion Protected Methods

    #region Public Properties

    /// <summary>
    /// Gets or sets a style with specified index.
    /// </summary>
    public override Style this[int Index]
    {
      get { return styles[Index]; }
      // The setter copies the values into the existing style instead of replacing it, so the
      // Changed subscription made at creation is kept.
      set { styles[Index].Assign(value); }
    }

    #endregion Public Properties

    #region Public Constructors

    /// <summary>
    /// Creates a new ArrayStyles instance.
    /// </summary>
    protected ArrayStyles()
    {
    }

    #endregion Public Constructors
  }
}
