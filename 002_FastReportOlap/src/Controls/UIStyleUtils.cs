using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Styling;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// Behaviour of a popup window.
  /// </summary>
  [Flags]
  public enum PopupOptions
  {
    /// <summary>The popup can be resized (the footer shows a grip).</summary>
    AllowResize = 1,
    /// <summary>The popup closes on a mouse click outside.</summary>
    CloseOnMouseDown = 2,
    /// <summary>The popup closes when the mouse wheel turns outside.</summary>
    CloseOnMouseWheel = 4,
    /// <summary>The footer with the buttons is shown.</summary>
    ShowFooter = 8,
    /// <summary>The popup has a frame.</summary>
    ShowDecoration = 16,
    /// <summary>The nodes have check boxes.</summary>
    CheckBoxes = 32,
    /// <summary>The check boxes have a third, mixed state.</summary>
    CheckBoxesThreeStates = 64,
    /// <summary>The nodes have a context menu.</summary>
    HasContextMenu = 128,
    /// <summary>What every popup has: a resizable footer and a context menu.</summary>
    Default = AllowResize | ShowFooter | HasContextMenu
  }

  /// <summary>
  /// Makes the drawers, scroll bars and status bars of the controls and sets their items: the
  /// status bar is a StatusStrip, its buttons and texts ToolStrip items.
  /// </summary>
  public static class UIStyleUtils
  {
    public static Drawer NewDrawer()
    {
      return new Drawer();
    }

    public static HScrollBar NewHScrollBar()
    {
      return new HScrollBar();
    }

    public static VScrollBar NewVScrollBar()
    {
      return new VScrollBar();
    }

    public static Control NewStatusBar()
    {
      StatusStrip result = new StatusStrip();
      result.SizingGrip = false;
      result.ShowItemToolTips = true;
      return result;
    }

    /// <summary>Adds a button; the tag is kept with it.</summary>
    public static Component AddStatusButton(Control statusBar, EventHandler handler, object tag, Image img, string toolTip)
    {
      ToolStripButton button = new ToolStripButton();
      button.Image = img;
      button.ToolTipText = toolTip;
      button.Tag = tag;
      button.DisplayStyle = img == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
      if (handler != null)
        button.Click += handler;
      ((StatusStrip)statusBar).Items.Add(button);
      return button;
    }

    /// <summary>Adds a text; a spring text takes the free width.</summary>
    public static Component AddStatusText(Control statusBar, bool spring)
    {
      ToolStripStatusLabel label = new ToolStripStatusLabel();
      label.Spring = spring;
      label.TextAlign = ContentAlignment.MiddleLeft;
      ((StatusStrip)statusBar).Items.Add(label);
      return label;
    }

    public static Size GetStatusSize(Component item)
    {
      return ((ToolStripItem)item).Size;
    }

    public static void SetStatusAlignment(Component item, ToolStripItemAlignment alignment)
    {
      ((ToolStripItem)item).Alignment = alignment;
    }

    public static void SetStatusChecked(Component item, bool value)
    {
      ((ToolStripButton)item).Checked = value;
    }

    public static void SetStatusGrip(Control statusBar, bool value)
    {
      ((StatusStrip)statusBar).SizingGrip = value;
    }

    public static void SetStatusText(Component item, string text)
    {
      ((ToolStripItem)item).Text = text;
    }

    public static void SetStatusVisible(Component item, bool value)
    {
      ((ToolStripItem)item).Available = value;
    }

    public static void StatusClear(Control statusBar)
    {
      ((StatusStrip)statusBar).Items.Clear();
    }
  }
}
