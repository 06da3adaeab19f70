using System.Drawing;
using FastReport.BG.Common;

namespace FastReport.BG.Icicle
{
	/// <summary>
	/// Represents a logical geometry of current LevelBand.
	/// </summary>
	public struct IcicleGeometry
	{
		#region Fields

		private int depth;
		private RectangleF bounds;
		private IcicleDirection direction;

		private float levelSize;
		private int level;
		#endregion Fields

		#region Constructors

		/// <summary>
		/// Creates an IcicleGeometry for top level .
		/// </summary>
		/// <param name="bounds">A Icicle.DisplayRectangle that contains node to be layout.</param>
		/// <param name="direction">Direction in which a Icicle is laid out.</param>
		/// <param name="depth">Hierarchy depth.</param>
		/// <param name="level">Current level.</param>
		public IcicleGeometry(RectangleF bounds, IcicleDirection direction, int depth, int level)
		{
			this.bounds = bounds;
			this.direction = direction;
			this.depth = depth;
			this.level = level;
			// Dividing by depth - 1 lets depth levels fill the space; for example a height of 300
			// and a depth of 4 give a levelSize of 100. A depth below 2 uses the whole side.
			levelSize = ((direction == IcicleDirection.Down || direction == IcicleDirection.Up) ? bounds.Height : bounds.Width) / (depth < 2 ? 1 : depth - 1);
		}

		/// <summary>
		/// For descenders creates a new instance, that specified by <paramref name="source" /> 
		/// and to be laid at level specified by <paramref name="level" />.
		/// </summary>
		/// <param name="source">New IcicleGeometry will be created on the base of this one.</param>
		/// <param name="level">Level of new geometry.</param>
		/// <param name="bounds">Bounds of an icicle tree.</param>
		public IcicleGeometry(IcicleGeometry source, int level, RectangleF bounds)
		{
			// levelSize is copied rather than recomputed, so every band in the tree keeps the
			// thickness worked out for the top level.
			direction = source.direction;
			depth = source.depth;
			levelSize = source.levelSize;
			this.level = level;
			this.bounds = bounds;
		}
		#endregion Constructors

		#region Methods

		/// <summary>
		/// Calculate a rectangle, defined by specified Start position and Size on current side.
		/// </summary>
		/// <param name="startPos">A rectangle start position on current side.</param>
		/// <param name="size">A rectangle size on current side.</param>
		public RectangleF Rect(float startPos, float size)
		{
			switch (direction)
			{
				case IcicleDirection.Down:
					return new RectangleF(startPos, bounds.Top, size, LevelSize);
				case IcicleDirection.Up:
					// Up and Left place the band against the far edge of the bounds, so the levels
					// grow back toward the origin.
					return new RectangleF(startPos, bounds.Bottom - LevelSize, size, LevelSize);
				case IcicleDirection.Right:
					return new RectangleF(bounds.Left, startPos, LevelSize, size);
				case IcicleDirection.Left:
					return new RectangleF(bounds.Right - LevelSize, startPos, LevelSize, size);
			}
			// A direction outside the four known values yields an empty rectangle.
			return RectangleF.Empty;
		}

		/// <summary>
		/// Calculate a Rectangle that is moved to a level size length depending on the <see cref="Direction">Direction</see>.
		/// </summary>
		/// <param name="source">Source Rectangle to be offset.</param>
		/// <returns>RectangleF moved from source.</returns>
		public RectangleF OffsetRect(RectangleF source)
		{
			switch (direction)
			{
				case IcicleDirection.Down:
					return new RectangleF(source.X, source.Top + LevelSize, source.Width, LevelSize);
				case IcicleDirection.Up:
					return new RectangleF(source.X, source.Top - LevelSize, source.Width, LevelSize);
				case IcicleDirection.Right:
					return new RectangleF(source.Left + LevelSize, source.Y, LevelSize, source.Height);
				case IcicleDirection.Left:
					return new RectangleF(source.Left - LevelSize, source.Y, LevelSize, source.Height);
				default:
					return RectangleF.Empty;
			}
		}
		#endregion Methods

		#region Properties

		/// <summary>
		/// Gets a rectangle with chart bounds.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
		}

		/// <summary>
		/// Gets an icicle direction.
		/// </summary>
		public IcicleDirection Direction
		{
			get { return direction; }
		}

		/// <summary>
		/// Gets current level.
		/// </summary>
		public int Level
		{
			get { return level; }
		}

		/// <summary>
		/// Gets a depth of a hierarchy.
		/// </summary>
		public int Depth
		{
			get { return depth; }
		}

		/// <summary>
		/// Gets a size of single level. 
		/// </summary>
		public float LevelSize
		{
			get { return levelSize; }
		}

		/// <summary>
		/// Gets a start position on size side.
		/// </summary>
		public float SideStart
		{
			get
			{
				switch (direction)
				{
					case IcicleDirection.Down:
					case IcicleDirection.Up:
						return bounds.X;
					case IcicleDirection.Right:
					case IcicleDirection.Left:
						return bounds.Y;
				}
				return 0;
			}
		}

		/// <summary>
		/// Gets a size on size side.
		/// </summary>
		public float SideSize
		{
			get
			{
				switch (direction)
				{
					case IcicleDirection.Down:
					case IcicleDirection.Up:
						return bounds.Width;
					case IcicleDirection.Right:
					case IcicleDirection.Left:
						return bounds.Height;
				}
				return 0;
			}
		}
		#endregion Properties
	}
}
