/*
 * Shows a tool window at a screen point, pulled back inside the screen's working area, and
 * registers it as an owned form of the form passed to the constructor. It closes on deactivation,
 * on Escape or through CloseUp. Every close path ends in ClosePopup, which acts only while
 * popupShowing is set, so overlapping triggers run it once. The drawer restyles the footer status
 * bar when UIStyle changes, and the option flags set the bar's visibility and resize grip. The
 * file also holds a list of node bounds for hit testing and event args that carry a popup
 * location.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using FastReport.Olap.Styling;

namespace FastReport.Olap.Controls
{
  public class PopupWindow : Form
  {
    private Form owner;
    private Drawer drawer = UIStyleUtils.NewDrawer();
    protected Control statusBar = UIStyleUtils.NewStatusBar();
    /// <summary>
    /// True between ShowPopup and the first ClosePopup, so unregistering, closing and reactivating
    /// the owner each happen once per showing.
    /// </summary>
    private bool popupShowing;
    private PopupOptions options;
    /// <summary>
    /// Set by the first CloseUp; later CloseUp calls and the FormClosed handler then do nothing.
    /// </summary>
    private bool hadCloseUp;
    private EventHandler popClosedHandler;

    protected override Size DefaultSize
    {
      get { return new Size(180, 180); }
    }

    public PopupOptions Options
    {
        get { return options; }
        set {
            if (options != value) {
                options = value;
                UpdateOptions();
            }
        }
    }

    [DefaultValue(UIStyle.Office2007Blue)]
    public UIStyle UIStyle
    {
        get
        {
            return drawer.UIStyle;
        }
        set
        {
            drawer.UIStyle = value;
            UpdateUIStyle();
        }
    }
    
    protected virtual void UpdateUIStyle() 
    {
      drawer.SetControlStyle(statusBar);
      BackColor = drawer.GetControlColor();
      Invalidate();
    }


    protected void UpdateOptions() 
    {
      UIStyleUtils.SetStatusGrip(statusBar, Options.HasFlag(PopupOptions.AllowResize));
      statusBar.Visible = ((Options.HasFlag(PopupOptions.ShowFooter)));
      UpdateConstraints();
    }

    protected virtual void UpdateConstraints()
    {
      // Keeps the current minimum height and fixes the minimum width at 180.
      MinimumSize = new Size(180, MinimumSize.Height); 
    }

    public void ClearFooter()
    {
		UIStyleUtils.StatusClear(statusBar);    
    }
    
    public Component AddFooterButton(Image img, bool isRight, string toolTip, EventHandler handler)
    {
      var cmp = UIStyleUtils.AddStatusButton(statusBar, handler, null, img, toolTip);
      if (isRight) UIStyleUtils.SetStatusAlignment(cmp, ToolStripItemAlignment.Right);
      return cmp;
    }
    
    protected virtual ContextMenuStrip CreateContextMenu()
    {
        return new ContextMenuStrip();
    }

    protected virtual void PrepareContextMenuFor(ContextMenuStrip menu, object Node)
    {
    }

    public PopupWindow(Form ownerForm)
    {
        owner = ownerForm;
        SuspendLayout();
        InitializeComponent();
        ResumeLayout(false);
    }

    protected virtual void InitializeComponent()
    {
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        ControlBox = false;
        StartPosition = FormStartPosition.Manual;
        ShowInTaskbar = false;
        FormClosed += DoFormClosed;
        statusBar.Dock = DockStyle.Bottom;
        statusBar.Height = 29;
        statusBar.MinimumSize = new Size(0, 22);
        statusBar.Parent = this;
        UpdateUIStyle();
        UpdateOptions();
    }

    private void DoFormClosed(object sender, FormClosedEventArgs e) {
        // A close that bypassed CloseUp, such as one started by OnDeactivate, is still reported as
        // CloseUp(false).
        if (!hadCloseUp) CloseUp(false);
    }

    private void ClosePopup()
    {
        if (popupShowing) {
            owner.RemoveOwnedForm(this);
            // Cleared before Close() so the Closed handler, which calls ClosePopup again, finds
            // nothing to do.
            popupShowing = false;
            popClosedHandler = null;
            Close();
            owner.Activate();
        }
    }

    private void popup_Closed(object sender, EventArgs e)
    {
        ClosePopup();
    }

    private void ShowPopup(Point location)
    {
        StartPosition = FormStartPosition.Manual;
        Location = location;
        owner.AddOwnedForm(this);
        popClosedHandler = popup_Closed;
        Closed += popClosedHandler;
        popupShowing = true;
        Show();
        Activate();
    }

    public void Show(Point pt)
    {
        Rectangle workingArea = Screen.GetWorkingArea(pt);
        // Only the right and bottom edges are checked: with a working area ending at 1920 and
        // Width 180, X 1800 becomes 1740.
        if (pt.X + Width > workingArea.Right) pt.X = workingArea.Right - Width;
        if (pt.Y + Height > workingArea.Bottom) pt.Y = workingArea.Bottom - Height;
        ShowPopup(pt);
    }

    public void Show(Control ctl, Point pt)
    {
        Show(ctl.PointToScreen(pt));
    }

    public void Show(Control ctl, int x, int y)
    {
        Show(ctl, new Point(x, y));
    }

    public virtual void PopupAt(Point pt)
    {
        Show(pt);
    }

    public virtual void PopupAt(Control ctl, Point pt)
    {
        Show(ctl, pt);
    }

    public virtual void CloseUp(bool Cancel)
    {
        if (!hadCloseUp) {
            hadCloseUp = true;
            ClosePopup();
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.KeyData == Keys.Escape)
        {
            CloseUp(true);
            // Stops the Escape key from also producing a key press after the popup has closed.
            e.SuppressKeyPress = true;
        }
        else
            base.OnKeyDown(e);
    }

    protected override void OnDeactivate(EventArgs e)
    {
        // Closes without cancelling, so the FormClosed handler then calls CloseUp(false).
        ClosePopup();
    }
  }

    class NodeInfo
    {
        public object Node;
        public Rectangle Bounds;
    }

    class NodeCache : List<NodeInfo>
    {
        public bool Valid;

        public NodeCache()
        {
            Valid = false;
        }

        /// <summary>
        /// When bounds overlap, the earliest added entry wins.
        /// </summary>
        public NodeInfo FindByPosition(Point pt)
        {
            foreach (var node in this)
                if (node.Bounds.Contains(pt))
                    return node;
            return null;
        }

        public Rectangle GetBounds(object Node)
        {
            // Nodes are matched with object ==, which is reference equality unless an overload
            // applies; an unknown node yields Rectangle.Empty.
            foreach (var node in this)
                if (node.Node == Node)
                    return node.Bounds;
            return Rectangle.Empty;
        }

        public NodeInfo AddNodeInfo()
        {
          NodeInfo res = new NodeInfo();
          this.Add(res);
          return res;
        }
  }

  public delegate void ContextPopupEventHandler(object sender, ContextPopupEventArgs e);

  public class ContextPopupEventArgs : EventArgs
  {
    private Point location;
    /// <summary>
    /// Handlers set this to report that they dealt with the popup request.
    /// </summary>
    public bool Handled;

    public ContextPopupEventArgs(Point Location)
    {
      location = Location;
    }

    public Point Location
    {
      get { return location; }
    }
  }
}
