using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FastReport.BG.Styling
{
	/// <summary>
	/// A class that describes style of chart elements.
	/// </summary>
	public class Style
	{
		private Color borderColor;
		private int borderWidth;
		private Color color2;
		private Color fillColor;
		private FillStyle fillStyle;
		private Font font;
		private GradientStyle gradientStyle;
		/// <summary>
		/// Set by the owning collection when the style is inserted, and holds the style's position
		/// in that collection.
		/// </summary>
		internal int index;
		private HatchStyle hatchStyle;
		private Color textColor;

		#region Properties

		/// <summary>
		/// Gets or sets a color of element's border.
		/// </summary>
		public Color BorderColor
		{
			get { return borderColor; }
			set
			{
				if (borderColor != value)
				{
					borderColor = value;
					DoChange();
				}
			}
		}

		/// <summary>
		/// Gets or sets a border width.
		/// </summary>
		public int BorderWidth
		{
			get { return borderWidth; }
			set
			{
				if (borderWidth != value)
				{
					borderWidth = value;
					DoChange();
				}
			}
		}

		/// <summary>
		/// Gets a default border color.
		/// </summary>
		protected virtual Color DefaultBorderColor { get { return Color.Empty; } }

		/// <summary>
		/// Gets a default border width.
		/// </summary>
		protected virtual int DefaultBorderWidth { get { return 1; } }

		/// <summary>
		/// Gets a default second fill color.
		/// </summary>
		protected virtual Color DefaultColor2 { get { return Color.Empty; } }

		/// <summary>
		/// Gets a default fill color.
		/// </summary>
		protected virtual Color DefaultFillColor { get { return Color.Empty; } }

		/// <summary>
		/// Gets a default fill style.
		/// </summary>
		protected virtual FillStyle DefaultFillStyle { get { return FillStyle.Solid; } }

		/// <summary>
		/// Gets a default font.
		/// </summary>
		protected virtual Font DefaultFont { get { return DrawUtils.DefaultChartFont; } }

		/// <summary>
		/// Gets a default gradient style.
		/// </summary>
		protected virtual GradientStyle DefaultGradientStyle { get { return GradientStyle.Horizontal; } }

		/// <summary>
		/// Gets a default hatch style.
		/// </summary>
		protected virtual HatchStyle DefaultHatchStyle { get { return HatchStyle.BackwardDiagonal; } }

		/// <summary>
		/// Gets a detault text color.
		/// </summary>
		protected virtual Color DefaultTextColor { get { return Color.Empty; } }

		/// <summary>
		/// Gets a default glow color for the text.
		/// </summary>
		protected virtual Color DefaultTextGlowColor { get { return Color.Empty; } }

		/// <summary>
		/// Gets or sets a second fill color. The second fill color is used for gradient fills and hatch fills.
		/// </summary>
		public Color Color2
		{
			get { return color2; }
			set
			{
				if (color2 != value)
				{
					color2 = value;
					DoChange();
				}
			}
		}

		/// <summary>
		/// Gets or sets a fill color.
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
		/// Gets or sets the fill style.
		/// </summary>
		public FillStyle FillStyle
		{
			get { return fillStyle; }
			set
			{
				if (fillStyle != value)
				{
					fillStyle = value;
					DoChange();
				}
			}
		}

		/// <summary>
		/// Gets or sets a font used to draw element's text.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set
			{
				// Compares by reference first and then with Font.Equals, so assigning an equal
				// font raises no Changed event.
				if (!SameFont(value))
				{
					font = value;
					DoChange();
        }
			}
		}

		/// <summary>
		/// Gets or sets a gradient style.
		/// </summary>
		public GradientStyle GradientStyle
		{
			get { return gradientStyle; }
			set
			{
				if (gradientStyle != value)
				{
					gradientStyle = value;
					DoChange();
				}
			}
		}

		/// <summary>
		/// Gets or sets a hatch style.
		/// </summary>
		public HatchStyle HatchStyle
		{
			get { return hatchStyle; }
			set
			{
				if (hatchStyle != value)
				{
					hatchStyle = value;
					DoChange();
				}
			}
		}

		/// <summary>
		/// Gets or sets a color of element's text.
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
		/// Gets or sets a glow color for the text.
		/// This property is used when TextStyle is set to Outline. 
		/// </summary>
		public Color TextGlowColor
		{
			get { return textGlowColor; }
			set
			{
				if (textGlowColor != value)
				{
					textGlowColor = value;
					DoChange();
				}
			}
		}

		#endregion Properties

		#region Public Methods
		/// <summary>
		/// Returns a brush object to fill shape with rectangular defined by element size.
		/// </summary>
		/// <param name="r">r</param>
		/// <returns>Brush object</returns>
		public Brush CreateBrush(RectangleF r)
		{
			// Any FillStyle value other than Solid, Gradient or Hatch yields null, so callers must
			// handle a missing brush.
			switch (FillStyle)
			{
				case FillStyle.Solid:
					return new SolidBrush(FillColor);
				case FillStyle.Gradient:
					return CreateGradientBrush(r, FillColor, Color2, GradientStyle);
				case FillStyle.Hatch:
					// Hatch lines are drawn in Color2 over a FillColor background.
					return new HatchBrush(HatchStyle, Color2, FillColor);
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns a brush object to fill a shape defined by graphic path.
		/// </summary>
		/// <param name="path">Graphic path to be filled.</param>
		/// <returns>Brush object.</returns>
		public Brush CreateBrush(GraphicsPath path)
		{
			switch (FillStyle)
			{
				case FillStyle.Solid:
					return new SolidBrush(FillColor);
				case FillStyle.Gradient:
					return CreateGradientBrush(path, FillColor, Color2, GradientStyle);
				case FillStyle.Hatch:
					return new HatchBrush(HatchStyle, Color2, FillColor);
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns a pen object to draw element boundaries.
		/// </summary>
		/// <returns>Pen object.</returns>
		public Pen CreatePen()
		{
			// BorderWidth is passed as is, so a width of zero or less is handed straight to the
			// pen.
			return new Pen(BorderColor) { Width = borderWidth };
		}

		/// <summary>
		/// Copies all style properties from the specified style.
		/// </summary>
		/// <param name="source">Style to copy from.</param>
		public virtual void Assign(Style source)
		{
			// Fields are written directly so that only one Changed event is raised, at the end,
			// rather than one per property.
			textColor = source.textColor;
			textGlowColor = source.textGlowColor;
			fillColor = source.fillColor;
			color2 = source.color2;
			borderColor = source.borderColor;
			borderWidth = source.borderWidth;
			fillStyle = source.fillStyle;
			gradientStyle = source.gradientStyle;
			hatchStyle = source.hatchStyle;
			font = source.font;
			DoChange();
		}

        /// <summary>
        /// The constructor reads the virtual Default* properties, so a subclass override runs
        /// before the subclass's own constructor body, and it must not depend on subclass fields.
        /// </summary>
        public Style()
		{
			font = DefaultFont;
			textColor = DefaultTextColor;
			textGlowColor = DefaultTextGlowColor;
			fillStyle = DefaultFillStyle;
			hatchStyle = DefaultHatchStyle;
			gradientStyle = DefaultGradientStyle;
			fillColor = DefaultFillColor;
			color2 = DefaultColor2;
			borderColor = DefaultBorderColor;
			borderWidth = DefaultBorderWidth;
		}
		#endregion Public Methods

		#region Events

		/// <summary>
		/// Occurs when any of style properties has been changed.
		/// </summary>
		public event System.EventHandler Changed;

		#endregion Events

		#region Methods

		private static Brush CreateGradientBrush(GraphicsPath path, Color c1, Color c2, GradientStyle gradientType)
		{
			// Every gradient is sized to the path's bounding box and not to the shape itself.
			RectangleF r = path.GetBounds();
			switch (gradientType)
			{
				case GradientStyle.Horizontal:
					return CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Horizontal);
				case GradientStyle.Vertical:
					return CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical);
				case GradientStyle.HorizontalCenter:
					Brush br = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Horizontal);
					(br as LinearGradientBrush).SetBlendTriangularShape(0.5f);
					return br;
				case GradientStyle.VerticalCenter:
					br = CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.Vertical);
					(br as LinearGradientBrush).SetBlendTriangularShape(0.5f);
					return br;
				case GradientStyle.Diagonal1:
					return CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.ForwardDiagonal);
				case GradientStyle.Diagonal2:
					return CreateLinearGradientBrush(r, c1, c2, LinearGradientMode.BackwardDiagonal);
				case GradientStyle.Diagonal1Center:
					// The colors are swapped and the opposite diagonal mode is used here; together
					// with the triangular blend this gives the centered variant of the diagonal.
					br = CreateLinearGradientBrush(r, c2, c1, LinearGradientMode.BackwardDiagonal);
					(br as LinearGradientBrush).SetBlendTriangularShape(0.5f);
					return br;
				case GradientStyle.Diagonal2Center:
					br = CreateLinearGradientBrush(r, c2, c1, LinearGradientMode.ForwardDiagonal);
					(br as LinearGradientBrush).SetBlendTriangularShape(0.5f);
					return br;
				case GradientStyle.Corner1:
					br = new PathGradientBrush(path);
					(br as PathGradientBrush).CenterColor = c1;
					(br as PathGradientBrush).CenterPoint = new PointF(r.Left, r.Top);
					(br as PathGradientBrush).SurroundColors = new Color[] { c2 };
					return br;
				case GradientStyle.Corner2:
					br = new PathGradientBrush(path);
					(br as PathGradientBrush).CenterColor = c1;
					(br as PathGradientBrush).CenterPoint = new PointF(r.Right, r.Top);
					(br as PathGradientBrush).SurroundColors = new Color[] { c2 };
					return br;
				case GradientStyle.Corner3:
					br = new PathGradientBrush(path);
					(br as PathGradientBrush).CenterColor = c1;
					(br as PathGradientBrush).CenterPoint = new PointF(r.Right, r.Bottom);
					(br as PathGradientBrush).SurroundColors = new Color[] { c2 };
					return br;
				case GradientStyle.Corner4:
					br = new PathGradientBrush(path);
					(br as PathGradientBrush).CenterColor = c1;
					(br as PathGradientBrush).CenterPoint = new PointF(r.Left, r.Bottom);
					(br as PathGradientBrush).SurroundColors = new Color[] { c2 };
					return br;
				case GradientStyle.Center:
					br = new PathGradientBrush(path);
					(br as PathGradientBrush).CenterColor = c2;
					(br as PathGradientBrush).SurroundColors = new Color[] { c1 };
					return br;
				default:
					// An unknown gradient style falls back to a solid fill of the first color.
					return new SolidBrush(c1);
			}
		}

		private static Brush CreateGradientBrush(RectangleF r, Color c1, Color c2, GradientStyle gradientStyle)
		{
			// The temporary path is not disposed here; the brush is built from its bounds or its
			// points.
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(r);
			return CreateGradientBrush(path, c1, c2, gradientStyle);
		}

		private static LinearGradientBrush CreateLinearGradientBrush(RectangleF r, Color color1, Color color2, LinearGradientMode mode)
		{
			// A zero or negative width or height is raised to 1, because a linear gradient brush
			// cannot be built on an empty rectangle.
			if (r.Width <= 0)
				r.Width = 1;
			if (r.Height <= 0)
				r.Height = 1;
			// The rectangle is grown by one pixel and shifted up and left, so the edge pixels of
			// the shape also get the blend and not a wrapped color.
			return new LinearGradientBrush(new RectangleF(r.X - 0.5f, r.Y - 1, r.Width + 1, r.Height + 1), color1, color2, mode);
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is Style))
				return false;
			Style st = obj as Style;
			// The font is compared through SameFont, so two styles with equal but separate Font
			// objects count as equal.
			return textColor == st.textColor && textGlowColor == st.textGlowColor && fillColor == st.fillColor &&
				color2 == st.color2 && borderColor == st.borderColor && borderWidth == st.borderWidth &&
				fillStyle == st.fillStyle && hatchStyle == st.hatchStyle && gradientStyle == st.gradientStyle &&
        SameFont(st.font);
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// font.GetHashCode is called without a null check, so a style with a null font throws
			// here even though Equals accepts it.
			return textColor.GetHashCode() ^ textGlowColor.GetHashCode() ^ fillColor.GetHashCode() ^
				color2.GetHashCode() ^ borderColor.GetHashCode() ^ borderWidth.GetHashCode() ^
				fillStyle.GetHashCode() ^ hatchStyle.GetHashCode() ^ gradientStyle.GetHashCode() ^
        font.GetHashCode();
		}

		/// <summary>
		/// Merges this style with specified one. Every old property with not empty value remains unchanged. 
		/// Other properties are replaced.
		/// </summary>
		/// <param name="style">Style to merge with.</param>
		public virtual void MergeWith(Style style)
		{
			// Colors are taken only when they are not empty, but the width, the three style enums
			// and the font are taken whenever they differ, so these always end up as in the given
			// style.
			bool changed = false;
			if (!style.textColor.IsEmpty)
			{
				textColor = style.textColor;
				changed = true;
			}
			if (!style.textGlowColor.IsEmpty)
			{
				textGlowColor = style.textGlowColor;
				changed = true;
			}
			if (!style.fillColor.IsEmpty)
			{
				fillColor = style.fillColor;
				changed = true;
			}
			if (!style.color2.IsEmpty)
			{
				color2 = style.color2;
				changed = true;
			}
			if (!style.borderColor.IsEmpty)
			{
				borderColor = style.borderColor;
				changed = true;
			}
			if (style.borderWidth != borderWidth)
			{
				borderWidth = style.borderWidth;
				changed = true;
			}
			if (style.fillStyle != fillStyle)
			{
				fillStyle = style.fillStyle;
				changed = true;
			}
			if (style.hatchStyle != hatchStyle)
			{
				hatchStyle = style.hatchStyle;
				changed = true;
			}
			if (style.gradientStyle != gradientStyle)
			{
				gradientStyle = style.gradientStyle;
				changed = true;
			}
			if (!SameFont(style.font))
			{
				font = style.font;
				changed = true;
			}
			if (changed)
				DoChange();
    }

    private Color textGlowColor;

		/// <summary>
		/// Resets a border color.
		/// </summary>
		public void ResetBorderColor()
		{
			BorderColor = DefaultBorderColor;
		}

		/// <summary>
		/// Resets a border width.
		/// </summary>
		public void ResetBorderWidth()
		{
			BorderWidth = DefaultBorderWidth;
		}

		/// <summary>
		/// Resets a second fill color.
		/// </summary>
		public void ResetColor2()
		{
			Color2 = DefaultColor2;
		}

		/// <summary>
		/// Resets a fill color.
		/// </summary>
		public void ResetFillColor()
		{
			FillColor = DefaultFillColor;
		}

		/// <summary>
		/// Resets a fill style.
		/// </summary>
		public void ResetFillStyle()
		{
			FillStyle = DefaultFillStyle;
		}

		/// <summary>
		/// Resets a font.
		/// </summary>
		public void ResetFont()
		{
			Font = DefaultFont;
		}

		/// <summary>
		/// Resets a gradient style.
		/// </summary>
		public void ResetGradientStyle()
		{
			GradientStyle = DefaultGradientStyle;
		}

		/// <summary>
		/// Resets a hatch style.
		/// </summary>
		public void ResetHatchStyle()
		{
			HatchStyle = DefaultHatchStyle;
		}

		/// <summary>
		/// Resets a text color.
		/// </summary>
		public void ResetTextColor()
		{
			TextColor = DefaultTextColor;
		}

		/// <summary>
		/// Resets a glow color of the text.
		/// </summary>
		public void ResetTextGlowColor()
		{
			TextGlowColor = DefaultTextGlowColor;
		}

		/// <summary>
		/// Determines wether a BorderColor should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeBorderColor()
		{
			return !borderColor.Equals(DefaultBorderColor);
		}

		/// <summary>
		/// Determines wether a BorderWidth should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeBorderWidth()
		{
			return (borderWidth != DefaultBorderWidth);
		}

		/// <summary>
		/// Determines wether a Color2 should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeColor2()
		{
			return !color2.Equals(DefaultColor2);
		}

		/// <summary>
		/// Determines wether a FillColor should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeFillColor()
		{
			return !fillColor.Equals(DefaultFillColor);
		}

		/// <summary>
		/// Determines wether a FillStyle should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeFillStyle()
		{
			return (fillStyle != DefaultFillStyle);
		}

		/// <summary>
		/// Determines wether a Font should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeFont()
		{
			// This is a reference comparison, unlike SameFont, so an equal but separate font
			// object is still serialized.
			return font != DefaultFont;
		}

		/// <summary>
		/// Determines wether a GradientStyle should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeGradientStyle()
		{
			return (gradientStyle != DefaultGradientStyle);
		}

		/// <summary>
		/// Determines wether a HatchStyle should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeHatchStyle()
		{
			return (hatchStyle != DefaultHatchStyle);
		}

		/// <summary>
		/// Determines wether a TextColor should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeTextColor()
		{
			return !textColor.Equals(DefaultTextColor);
		}

		/// <summary>
		/// Determines wether a TextGlowColor should be serialized at design time.
		/// </summary>
		/// <returns>Boolean value.</returns>
		public bool ShouldSerializeTextGlowColor()
		{
			return !textGlowColor.Equals(DefaultTextGlowColor);
		}

		/// <summary>
		/// Updates the style with specified colors and fill style.
		/// </summary>
		internal void Update(Color TextColor, Color FillColor, Color Color2, Color BorderColor, FillStyle fillStyle)
		{
			// Fields are set without DoChange, so no Changed event is raised; callers must
			// invalidate on their own.
			textColor = TextColor;
			fillColor = FillColor;
			color2 = Color2;
			borderColor = BorderColor;
			this.fillStyle = fillStyle;
		}

		/// <summary>
		/// Raises the Changed event.
		/// </summary>
		protected virtual void DoChange()
		{
			if (Changed != null)
				Changed(this, new System.EventArgs());
		}

		private bool SameFont(Font f)
		{
			// Two null fonts count as the same font; a null argument against a non-null font does
			// not.
			return f == font || f != null && f.Equals(font);
		}
		#endregion Methods
	}
}
