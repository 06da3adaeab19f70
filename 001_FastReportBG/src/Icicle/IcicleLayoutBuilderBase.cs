namespace FastReport.BG.Icicle
{
	/// <summary>
	/// Base class for any layout builder for an Icicle.
	/// </summary>
	public abstract class IcicleLayoutBuilderBase
	{
		#region Fields

		/// <summary>
		/// A IcicleGeometry that specifies a geometry of current LevelBand.
		/// </summary>
		protected IcicleGeometry geometry;

		/// <summary>
		/// An IcicleNode to be laid.
		/// </summary>
		protected readonly IcicleNode root;

		/// <summary>
		/// A root node value and size size ratio.
		/// </summary>
		protected readonly double ratio;
		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates a new IcicleLayoutBuilderBase.
		/// </summary>
		/// <param name="geometry">An IcicleGeometry that specifies a geometry of current LevelBand.</param>
		/// <param name="root">An IcicleNode to be laid.</param>
		public IcicleLayoutBuilderBase(IcicleGeometry geometry, IcicleNode root)
		{
			this.geometry = geometry;
			this.root = root;
			// A zero root value would make the division fail, so the ratio falls back to SideSize
			// itself, and each child's size then equals its value times SideSize.
			ratio = root.Record.Value == 0 ? geometry.SideSize : geometry.SideSize / root.Record.Value;
		}
		#endregion Constructors

		#region Methods

		/// <summary>
		/// When overridden in descenders calculates a logical bounds for each node.
		/// </summary>
		public abstract void BuildLayout();
		#endregion Methods
	}
}
