using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FastReport.Olap.Export;
using FastReport.Olap.Styling;
using FastReport.Olap.Types;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// A control that draws with a <see cref="Drawer"/>.
  /// </summary>
  public interface IDrawerOwner
  {
    /// <summary>The drawer of the control.</summary>
    Drawer Drawer { get; }
  }

  /// <summary>
  /// Host of zones: gives them the drawer, the sizing manager and the default cell sizes.
  /// </summary>
  [ToolboxItem(false)]
  public class CustomZoneOwner : UserControl, IDrawerOwner
  {
    internal Drawer drawer = UIStyleUtils.NewDrawer();
    internal SizingManager sizing = new SizingManager();

    /// <summary>True when the tree popups open with every node expanded.</summary>
    [DefaultValue(false)]
    public bool AutoExpandPopups { get; set; }

    /// <summary>Width of a column that has no width of its own.</summary>
    [DefaultValue(80)]
    public int DefaultColumnWidth { get; set; } = 80;

    /// <summary>Height of a row that has no height of its own.</summary>
    [DefaultValue(20)]
    public int DefaultRowHeight { get; set; } = 20;

    /// <summary>The drawer of the zones.</summary>
    [Browsable(false)]
    public Drawer Drawer { get { return drawer; } }

    /// <summary>The look of the zones and popups.</summary>
    [DefaultValue(UIStyle.Office2007Blue)]
    public UIStyle UIStyle
    {
      get { return drawer.UIStyle; }
      set
      {
        drawer.UIStyle = value;
        UpdateUIStyle();
      }
    }

    protected virtual void UpdateUIStyle()
    {
      foreach (Control c in Controls)
        if (c is CustomZone)
          ((CustomZone)c).UpdateUIStyle();
      Invalidate(true);
    }
  }

  /// <summary>
  /// Base of the grids: a data zone with its header zones; copies the selection and exports.
  /// </summary>
  [ToolboxItem(false)]
  public abstract class CustomGrid : CustomZoneOwner
  {
    private ZoneRestrictions restrictions;

    /// <summary>The data zone whose selection is copied.</summary>
    protected abstract DataZone GridDataZone { get; }

    /// <summary>Puts the grid's data into an export (the slice or the cube).</summary>
    protected abstract void PrepareExport(ExportBase export);

    /// <summary>Folder the export dialog starts in; empty for the application folder.</summary>
    [DefaultValue("")]
    public string DialogsDefaultPath { get; set; } = "";

    /// <summary>What the user may not do in any zone of the grid.</summary>
    [DefaultValue(ZoneRestrictions.None)]
    public virtual ZoneRestrictions Restrictions
    {
      get { return restrictions; }
      set
      {
        restrictions = value;
        foreach (Control c in Controls)
          if (c is CustomZone)
            ((CustomZone)c).Restrictions = value;
      }
    }

    /// <summary>Copies the selected cells as tab-separated lines.</summary>
    public void CopyToClipboard()
    {
      string text = GridDataZone.GetPlainText();
      if (text != "")
        Clipboard.SetText(text);
    }

    /// <summary>Called when a data zone scrolls, before it repaints.</summary>
    internal virtual void ZoneScrollChanged(DataZone zone, ScrollEventArgs e)
    {
    }

    /// <summary>Called when the selection of a data zone changed.</summary>
    internal virtual void ZoneSelectionChanged(DataZone zone)
    {
    }

    /// <summary>Asks for a file name and writes the export there.</summary>
    public void Export(ExportBase export)
    {
      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        dialog.Filter = Res.Get("Export," + export.GetType().Name);
        dialog.InitialDirectory = DialogsDefaultPath == "" ? Config.ApplicationFolder : DialogsDefaultPath;
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          Export(export, dialog.FileName);
          DialogsDefaultPath = Path.GetDirectoryName(dialog.FileName);
        }
      }
    }

    /// <summary>Writes the export to a file.</summary>
    public void Export(ExportBase export, string fileName)
    {
      PrepareExport(export);
      using (FileStream stream = File.Create(fileName))
        export.Export(stream);
    }
  }
}
