// Stand-in for FastReport.DevComponents.DotNetBar.ButtonItem and PopupOpenEventArgs (commercial
// toolbar library): a button of a bar, shown as a ToolStrip button, or as a drop-down whose
// entries are its sub-items.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.DevComponents.DotNetBar
{
  /// <summary>What a button shows.</summary>
  public enum eButtonStyle
  {
    ImageAndText
  }

  /// <summary>Data of the event raised when the popup of a button opens.</summary>
  public class PopupOpenEventArgs : EventArgs
  {
  }

  /// <summary>
  /// A button. With sub-items it opens a popup of them (and is not clicked itself); without, a click
  /// calls <see cref="OnClick"/>.
  /// </summary>
  public class ButtonItem : BaseItem
  {
    private string text = "";
    private Image image;
    private string tooltip = "";
    private bool isChecked;
    private bool visible = true;
    private bool enabled = true;
    private ToolStripItem stripItem;

    public eButtonStyle ButtonStyle { get; set; }

    /// <summary>True when a separator goes before the button.</summary>
    public bool BeginGroup { get; set; }

    public string Text
    {
      get { return text; }
      set { text = value ?? ""; Apply(); }
    }

    public Image Image
    {
      get { return image; }
      set { image = value; Apply(); }
    }

    public string Tooltip
    {
      get { return tooltip; }
      set { tooltip = value ?? ""; Apply(); }
    }

    public bool Checked
    {
      get { return isChecked; }
      set { isChecked = value; Apply(); }
    }

    public bool Visible
    {
      get { return visible; }
      set { visible = value; Apply(); }
    }

    public bool Enabled
    {
      get { return enabled; }
      set { enabled = value; Apply(); }
    }

    /// <summary>Called when the button is clicked.</summary>
    protected virtual void OnClick()
    {
    }

    /// <summary>Called when the popup of the button is about to open.</summary>
    protected virtual void OnPopupOpen(PopupOpenEventArgs e)
    {
    }

    /// <summary>Makes the strip item of the button: on the bar itself or as an entry of a parent's popup.</summary>
    internal ToolStripItem CreateStripItem(bool onBar)
    {
      if (SubItems.Count > 0)
      {
        ToolStripDropDownItem dropDown = onBar ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
        foreach (ButtonItem child in SubItems)
        {
          if (child.BeginGroup && dropDown.DropDownItems.Count > 0)
            dropDown.DropDownItems.Add(new ToolStripSeparator());
          dropDown.DropDownItems.Add(child.CreateStripItem(false));
        }
        dropDown.DropDownOpening += (sender, e) => OnPopupOpen(new PopupOpenEventArgs());
        stripItem = dropDown;
      }
      else
      {
        stripItem = onBar ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
        stripItem.Click += (sender, e) => OnClick();
      }
      stripItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      Apply();
      return stripItem;
    }

    private void Apply()
    {
      if (stripItem == null)
        return;
      stripItem.Text = text;
      stripItem.Image = image;
      stripItem.ToolTipText = tooltip;
      stripItem.Available = visible;
      stripItem.Enabled = enabled;
      if (stripItem is ToolStripButton)
        ((ToolStripButton)stripItem).Checked = isChecked;
      else if (stripItem is ToolStripMenuItem)
        ((ToolStripMenuItem)stripItem).Checked = isChecked;
    }
  }
}
