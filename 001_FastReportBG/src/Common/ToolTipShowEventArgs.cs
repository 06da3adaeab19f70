/*
 * Carries a tooltip's record, text, size and cancel flag to event handlers. Setting Text or
 * HTMLTags re-measures the tip and overwrites Size, so a handler that wants a custom Size must set
 * it after those two.
 */
namespace FastReport.BG.Common
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using FastReport.BG.Data;
  using FastReport.BG.Styling;
  using FastReport.BG.Utils;

  /// <summary>
  /// The arguments for displaying the tips.
  /// </summary>
  public class ToolTipShowEventArgs : EventArgs
  {
    private ToolTip tip;
    private RecordBase record;
    private Boolean cancel;
    private Boolean htmlTags;
    private Size size;

    private String text = "";

    public ToolTipShowEventArgs(ToolTip tip, RecordBase record)
    {
      this.tip = tip;
      this.record = record;
    }

    /// <summary>
    /// HTML text is measured inside a 100000-pixel box, so the layout is effectively unconstrained,
    /// with scaling of 96 divided by the screen DPI. Plain text uses TextRenderer instead. Padding
    /// is added afterwards. For example, with text of 80x15, padding p and legend box b, the result
    /// is a width of 80+3p+b and a height of max(15,b)+2p.
    /// </summary>
    public Size MeasureSize()
    {
      Size size = new Size();

      if (htmlTags)
      {
        using (HtmlTextRenderer renderer = new HtmlTextRenderer(text, DrawUtils.MeasureGraphics,
          tip.owner.Font.Name,
          tip.owner.Font.Size,
          tip.owner.Font.Style,
          Color.Black,
          Color.Black,
          new RectangleF(0, 0, 100000, 100000),
          false, StringFormat.GenericDefault, HorzAlign.Left, VertAlign.Center, new ParagraphFormat().MultipleScale(96f / DrawUtils.ScreenDpi), false,
          (96f / DrawUtils.ScreenDpi), (96f / DrawUtils.ScreenDpi),
          tip.InlineImageCache, false))
        {
          size.Height = (int)Math.Ceiling(renderer.CalcHeight());
          size.Width = (int)Math.Ceiling(renderer.CalcWidth());
        }
      }
      else
      {
        size = TextRenderer.MeasureText(text, tip.owner.Font);
      }

      size.Width += ToolTip.tipPadding * 2;

      if (tip.Options.ShowLegend)
      {
        size.Height = Math.Max(size.Height, ToolTip.boxSize);
        size.Width += ToolTip.tipPadding + ToolTip.boxSize;
      }

      size.Height += ToolTip.tipPadding * 2;

      return size;
    }

    public String Text
    {
      get { return text; }
      set
      {
        this.text = value;
        this.size = MeasureSize();
      }
    }
    public Boolean Cancel
    {
      get { return cancel; }
      set { cancel = value; }
    }
    public Boolean HTMLTags
    {
      get { return htmlTags; }
      set
      {
        htmlTags = value;
        this.size = MeasureSize();
      }
    }
    public Size Size
    {
      get { return size; }
      set { size = value; }
    }
    public RecordBase Record { get { return record; } }
    public ChartBase Owner { get { return tip.owner; } }
  }
}
