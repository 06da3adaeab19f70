namespace FastReport.BG.Icicle
{
	/// <summary>
	/// Contains data for <see cref="Icicle.GetLayoutBuilder">Icicle.GetLayoutBuilder</see> event.
	/// </summary>
	public class IcicleGetLayoutBuilderEventArgs : System.EventArgs
	{
		private IcicleGeometry geometry;
		/// <summary>
		/// Starts out null; a GetLayoutBuilder handler may set it to replace the default builder.
		/// </summary>
		private IcicleLayoutBuilderBase layoutBuilder;

		private IcicleNode node;

		/// <summary>
		/// Creates a new IcicleGetLayoutBuilderEventArgs
		/// </summary>
		/// <param name="geometry">An IcicleGeometry that specifies a geometry of current LevelBand.</param>
		/// <param name="node">An IcicleNode to be laid.</param>
		public IcicleGetLayoutBuilderEventArgs(IcicleGeometry geometry, IcicleNode node)
		{
			this.geometry = geometry;
			this.node = node;
		}

		#region Properties

		/// <summary>
		/// An IcicleGeometry that specifies a geometry of current LevelBand.
		/// </summary>
		public IcicleGeometry Geometry
		{
			get { return geometry; }
		}

		/// <summary>
		/// Gets or sets a <see cref="IcicleLayoutBuilderBase"/> that is used to build an icicle tree.
		/// </summary>
		public IcicleLayoutBuilderBase LayoutBuilder
		{
			get { return layoutBuilder; }
			set { layoutBuilder = value; }
		}

		/// <summary>
		/// Gets an IcicleNode to be laid.
		/// </summary>
		public IcicleNode Node
		{
			get { return node; }
		}
		#endregion Properties
	}
}
