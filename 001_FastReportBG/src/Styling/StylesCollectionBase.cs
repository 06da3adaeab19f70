using System;

namespace FastReport.BG.Styling
{
  /// <summary>
  /// A base class for any styles collection.
  /// </summary>
  public abstract class StylesCollectionBase
  {
    #region Properties

    /// <summary>
    /// Gets or sets a style with specified index.
    /// </summary>
    public abstract Style this[int Index] { get; set; }

    /// <summary>
    /// Gets the lower bound of the indices, that are valid for the collection.
    /// </summary>
    public abstract int FirstIndex { get; }

    /// <summary>
    /// Gets the upper bound of the indices, that are valid for the collection.
    /// </summary>
    public abstract int LastIndex { get; }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Creates a StylesCollectionBase instance.
    /// </summary>
    public StylesCollectionBase()
    {
      // prepareStyles runs before any style is created, so an array-backed subclass can allocate
      // storage sized from LastIndex.
      prepareStyles();
      // Every index from FirstIndex to LastIndex inclusive gets a style, so both bounds must
      // already be valid during base construction.
      for (int i = FirstIndex; i <= LastIndex; i++)
        InternalSetStyle(i, NewStyle(i));

      // Defaults are applied only after every style exists and is subscribed, so setting them
      // raises collection Changed events.
      SetDefaultValues();
    }
    #endregion Public Methods

    #region Events

    /// <summary>
    /// Occurs when every style in the collection has been changed.
    /// </summary>
    public event System.EventHandler Changed;

    #endregion Events

    #region Methods

    /// <summary>
    /// Creates new instance of Style to be inserted at specified position.
    /// </summary>
    /// <param name="index">A position where a new style is intended to be inserted.</param>
    /// <returns>A new instance of Style.</returns>
    protected virtual Style NewStyle(int index)
    {
      return new Style();
    }

    /// <summary>
    /// Inserts specified style at specified position.
    /// </summary>
    /// <param name="index">Position to insert a new style.</param>
    /// <param name="style">A style to be inserted at a position defined by <paramref name="index" />.</param>
    protected virtual void InternalSetStyle(int index, Style style)
    {
      style.index = index;
      // Each style change is forwarded as a collection Changed event, with no information about
      // which style changed.
      style.Changed += StyleChanged;
    }

    /// <summary>
    /// A handler for Style's Changed event.
    /// </summary>
    protected virtual void StyleChanged(object sender, System.EventArgs e)
    {
      DoChange();
    }

    /// <summary>
    /// This method is called after the styles of the collection have been created, to initialize their default values.
    /// </summary>
    protected virtual void SetDefaultValues()
    {
    }

    /// <summary>
    /// This method is called before the styles of the collection are created.
    /// </summary>
    protected virtual void prepareStyles()
    {
    }

		/// <summary>
		/// Gets a name of style at specified position.
		/// </summary>
		/// <param name="Index">Index of wanted style.</param>
		/// <returns>A style name.</returns>
		public virtual string GetStyleName(int Index)
		{
			return Index.ToString();
		}
		#endregion Methods

		#region Public Methods

		/// <summary>
		/// Assigns a list of styles from a specified collection to this collection.
		/// </summary>
		public void Assign(StylesCollectionBase source)
		{
			// Only indices present in both collections are copied; the extra styles in the longer
			// one keep their values.
			for (int i = FirstIndex; i <= Math.Min(LastIndex, source.LastIndex); i++)
				this[i].Assign(source[i]);
		}
		#endregion Public Methods

		#region Methods

		/// <summary>
		/// Raises the Changed event.
		/// </summary>
		protected void DoChange()
		{
			if (Changed != null)
				Changed(this, new EventArgs());
		}
		#endregion Methods
	}
}
