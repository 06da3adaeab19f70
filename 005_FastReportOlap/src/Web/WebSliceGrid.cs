/*
 * Specializes the grid for slices: it sets the export controller segment, the client constructor
 * and the scripts that the client needs.
 */
namespace FastReport.Olap.Web
{
	/// <summary>
	/// Represents a grid to create sliced report
	/// </summary>
	public class WebSliceGrid : WebGrid
	{
		Slice.Slice slice;

		public Slice.Slice Slice
		{
			get { return slice; }
			set
			{
				if (!ReferenceEquals(slice, value))
				{
					slice = value;
				}
			}
		}

		public override string ControllerName { get; } = "slicegrid";

		protected override string GetJSConstructor(string routeBasePath)
		{
			// With a base path of "/fc" this yields "new SliceGrid('/fc', '<ID>');".
			return $@"new SliceGrid('{routeBasePath}', '{this.ID}');";
		}

		protected override string[] GetJSResources()
		{
			return new string[]
			{
				"utils.iepolyfill.js",
				"utils.fetch.js",
				"controls.popup.js",
				"controls.treeContent.js",
				"controls.sliceGrid.js",
			};
		}
	}
}
