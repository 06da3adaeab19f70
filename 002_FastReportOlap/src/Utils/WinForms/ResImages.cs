using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.Olap.Utils
{
  /// <summary>
  /// The image lists of the WinForms controls. The pictures themselves are not part of the
  /// library: each list holds blank placeholder images of 16x16, as many as its callers index.
  /// </summary>
  public static partial class Res
  {
    /// <summary>Number of images of each list: "grid" (toolbar and menus), "popup" (popup footers), "highlight" (icon sets).</summary>
    private static readonly Dictionary<string, int> imageCounts = new Dictionary<string, int>()
    {
      { "grid", 26 },
      { "popup", 8 },
      { "chart", 14 },
      { "highlight", 52 }
    };

    private static readonly Dictionary<string, ImageList> imageLists = new Dictionary<string, ImageList>();

    /// <summary>Returns the image list of a name; an unknown name gives an empty list.</summary>
    public static ImageList GetImages(string name)
    {
      lock (imageLists)
      {
        ImageList result;
        if (!imageLists.TryGetValue(name, out result))
        {
          result = new ImageList();
          result.ColorDepth = ColorDepth.Depth32Bit;
          result.ImageSize = new Size(16, 16);
          int count;
          imageCounts.TryGetValue(name, out count);
          for (int i = 0; i < count; i++)
            result.Images.Add(NewPlaceholder());
          imageLists[name] = result;
        }
        return result;
      }
    }

    /// <summary>Returns an image of a list.</summary>
    public static Image GetImage(string name, int index)
    {
      return GetImages(name).Images[index];
    }

    /// <summary>A blank image with a faint frame, so that an image button can be found.</summary>
    private static Image NewPlaceholder()
    {
      Bitmap bitmap = new Bitmap(16, 16);
      using (Graphics g = Graphics.FromImage(bitmap))
      using (Pen pen = new Pen(Color.FromArgb(96, Color.Gray)))
        g.DrawRectangle(pen, 2, 2, 11, 11);
      return bitmap;
    }
  }
}
