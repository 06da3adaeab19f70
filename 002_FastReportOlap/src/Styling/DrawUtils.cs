/*
 * Static drawing helpers: triangle outlines for small arrows, an HLS colour type used to lighten
 * RGB colours, lazily created shared fonts, and text measurement. Fonts are created on first
 * access and then kept in static fields. Text is measured through MeasureCharacterRanges, with one
 * range covering the whole string and trailing spaces counted.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace FastReport.Olap.Styling
{
  public class DrawUtils
  {
    public enum TriangleDirection
	  {
		  Left,
		  Right,
		  Top,
		  Bottom,
	  }

	  public static GraphicsPath GetTrianglePath(Point p, int size, TriangleDirection direction)
	  {
		GraphicsPath path = new GraphicsPath();
		switch (direction)
		{
		  case TriangleDirection.Left:
			  // Shifts the triangle one pixel left; Point is a struct, so the caller's point is
			  // unchanged. Integer division halves size, so a size of 5 puts the tip 2 pixels from
			  // the base.
			  p.X--;
			  path.AddLine(p.X + size / 2, p.Y, p.X + size / 2, p.Y + size);
			  path.AddLine(p.X, p.Y + size / 2, p.X + size / 2, p.Y);
			  path.CloseAllFigures();
			  break;
		  case TriangleDirection.Right:
			  path.AddLine(p.X, p.Y, p.X, p.Y + size);
			  path.AddLine(p.X + size / 2, p.Y + size / 2, p.X, p.Y);
			  path.CloseAllFigures();
			  break;
		  case TriangleDirection.Top:
			// Rounding up places the base below the midpoint: at p=(0,0) and size 5, the base runs
			// from (0,3) to (5,3) and the apex is (3,0).
			int y = (int)Math.Ceiling(p.Y + size / 2f);
			int x = (int)Math.Ceiling(p.X + size / 2f);
			  path.AddLine(p.X, y, p.X + size, y);
			  path.AddLine(x, p.Y, p.X, y);
			  path.CloseAllFigures();
			  break;
		  case TriangleDirection.Bottom:
			// Rounding down for the downward triangle: at p=(0,0) and size 5, the top edge runs
			// from (0,0) to (4,0) and the apex is (2,2).
			int y1 = (int)Math.Floor(p.Y + size / 2f);
			int x1 = (int)Math.Floor(p.X + size / 2f);
			  path.AddLine(p.X, p.Y, p.X + size - 1, p.Y);
			  path.AddLine(x1, y1, p.X, p.Y);
			  path.CloseAllFigures();
			  break;
		}
		return path;
	  }

	  public struct HLSColor
	  {
      public double hue;
      public double luminosity;
      public double saturation;

      public HLSColor(Color rgb)
      {
        // Hue is scaled from degrees to 0..1, the scale GetColorComponent works in.
        hue = rgb.GetHue() / 360.0;
        luminosity = rgb.GetBrightness();
        saturation = rgb.GetSaturation();
      }

      private static double MoveIntoRange(double temp3)
      {
        // Wraps by a single turn, which covers hue plus or minus 1/3 for a hue in 0..1; for
        // example, 1.2 becomes 0.2.
        if (temp3 < 0) temp3 += 1;
        else if (temp3 > 1) temp3 -= 1;
        return temp3;
      }

      private static double GetColorComponent(double temp1, double temp2, double temp3)
      {
        temp3 = MoveIntoRange(temp3);
        if (temp3 < 1.0 / 6) return temp1 + (temp2 - temp1) * 6.0 * temp3;
        else if (temp3 < 0.5) return temp2;
        else if (temp3 < 2.0 / 3) return temp1 + ((temp2 - temp1) * ((2.0 / 3) - temp3) * 6);
        else return temp1;
      }

      public Color GetRGB()
      {
        double r = 0, g = 0, b = 0;
        // Zero luminosity leaves all components at 0, which gives black whatever the hue.
        if (luminosity != 0)
        {
          if (saturation == 0)
            r = g = b = luminosity;
          else
          {
            // For luminosity 0.25 and saturation 0.5, temp2 = 0.25 * 1.5 = 0.375 and temp1 = 0.5 -
            // 0.375 = 0.125.
            double temp2 = luminosity < 0.5 ? luminosity * (1.0 + saturation) : luminosity + saturation - (luminosity * saturation);
            double temp1 = 2.0 * luminosity - temp2;

            r = GetColorComponent(temp1, temp2, hue + 1.0 / 3);
            g = GetColorComponent(temp1, temp2, hue);
            b = GetColorComponent(temp1, temp2, hue - 1.0 / 3);
          }
        }
        return Color.FromArgb((int)(255 * r), (int)(255 * g), (int)(255 * b));
      }

      public static Color GetHighlightColor(Color rgb, Double luminosity)
      {
        HLSColor hslColor = new HLSColor(rgb);
        // Luminosity is raised by the given amount and capped at 1, which is white.
        hslColor.luminosity = Math.Min(1, hslColor.luminosity + luminosity);
        return hslColor.GetRGB();
      }

	  }

    private static Font defaultFont;
    private static Font fixedFont;

	  public static Font DefaultFont  
	  {
      get 
      {
        // Chosen once from the current culture's two-letter language; later culture changes do not
        // replace the cached font.
        if (defaultFont == null)
        {
          switch (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
          {
            case "ja":
            defaultFont = new Font("MS UI Gothic", 9f);
            break;
            case "zh":
            defaultFont = new Font("SimSun", 9f);
            break;
            default:
            defaultFont = new Font("Tahoma", 8.0f);
            break;
          }

        }
        return defaultFont;
      }
	  }

    public static SizeF MeasureString(string text, Font font = null)
    {
      using (Bitmap image = new Bitmap(1, 1))
      {
        using (StringFormat stringFormat = new StringFormat())
        {
          return MeasureString(Graphics.FromImage(image), text, font == null ? DefaultFont : font, stringFormat);
        }
      }
    }

    public static SizeF MeasureString(Graphics g, string text, Font font, StringFormat format)
	  {
      return MeasureString(g, text, font, new RectangleF(0, 0, 10000, 10000), format);
	  }

    public static SizeF MeasureString(Graphics g, string text, Font font, RectangleF layoutRect, 
      StringFormat format)
	  {
		  // Null or empty text measures as zero size, and the graphics object is not used.
		  if (String.IsNullOrEmpty(text))
			  return new SizeF(0, 0);

		  CharacterRange[] ranges = new CharacterRange[] { new CharacterRange(0, text.Length) };
		  StringFormatFlags f = format.FormatFlags;
		  // Trailing spaces are measured only for this call; the caller's flags are put back after
		  // measuring.
		  format.FormatFlags = f | StringFormatFlags.MeasureTrailingSpaces;
		  format.SetMeasurableCharacterRanges(ranges);
		  Region[] regs = g.MeasureCharacterRanges(text, font, layoutRect, format);
      format.FormatFlags = f;
      RectangleF result = regs[0].GetBounds(g);
      regs[0].Dispose();
      return result.Size;
    }

	  public static int DefaultItemHeight
	  {
      get
      {
        using (Bitmap image = new Bitmap(1, 1))
        {
          using (Graphics dc = Graphics.FromImage(image))
          {
            // The height of sample text in DefaultFont, rounded to whole pixels.
            SizeF sf = MeasureString("Wg", DefaultFont);
            return (int)Math.Round(sf.Height);
          }
        }
      }
	  }

    public static Font FixedFont
    {
      get
      {
        if (fixedFont == null)
        { 
           fixedFont = new Font("Courier New", 10);
        }
        return fixedFont;
      }
    }
	}
}
