/*
 * Builds the button set for a slice grid toolbar and runs each button's action against the grid's
 * slice, cube and selected measure. Each item class supplies an image index into the "grid" image
 * list, a tooltip and a click or child-click handler, and reaches the grid by casting the toolbar
 * it receives to SliceGridToolbar. SliceGridToolbar lists the items in ToolItems, lets
 * OnGetMetaItems subscribers replace that list, and refreshes button state whenever its Grid
 * raises Change. ToolbarItem turns each MetaItem, and recursively its sub-items, into a DotNetBar
 * button and sends clicks back through Toolbar.DoButtonClick. The Save button's drop-down is built
 * from the registered export and cloud groups, and a chosen leaf becomes a new instance of the
 * Type it stores.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.Olap.Forms;
using FastReport.Olap.Export;
using FastReport.Olap.Cloud;
using FastReport.Olap.Cloud.StorageClient;
using FastReport.Olap.Cloud.StorageClient.FTP;
using FastReport.Olap.Cloud.StorageClient.Dropbox;
using FastReport.Olap.Cloud.StorageClient.GoogleDrive;
using FastReport.Olap.Utils;
using FastReport.DevComponents.DotNetBar;

namespace FastReport.Olap.Controls
{
  #region Actionsclasses

  /// <summary>
  /// Represents 'Save' button at Slice toolbar
  /// </summary>
  public class SaveSliceToolbarItems : SliceGridMetaItem
  {
    /// <summary>
    /// Creates a new instance of SaveSliceToolbarItems class
    /// </summary>
    public SaveSliceToolbarItems()
    {
      // The first two sub-items are the plain save entries; DoChildClick sends any child whose
      // Data is not a Type to DoSave with child.Index, which DoSave reads as 0 for the cube entry
      // and 1 for the schema entry.
      Options = ItemOption.HasDropDown;
      Text = Res.Get("Strings,sSave");
      AddSubItem(new MetaItem(
			Res.Get("Strings,sCubeSave"),
			this));
      AddSubItem(new MetaItem(
			Res.Get("Strings,sSchemaSave"),
			this));
      // The export group's children are added straight under this button, so export formats sit at
      // the same drop-down level as the two save entries.
      AddObjectInfo(this, RegisteredObjects.Objects.FindOrCreate("ExportGroups"));
      // Cloud clients get a drop-down of their own: one node with the group's text and image, then
      // the group's registered children under it.
      ObjectInfo cloud = RegisteredObjects.Objects.FindOrCreate("CloudGroup");
      MetaItem cloudMeta = new MetaItem(Res.Get(cloud.Text), ItemOption.HasDropDown, null, cloud.ImageIndex, "", null);
      AddSubItem(cloudMeta);
      AddObjectInfo(cloudMeta, cloud);
    }

    /// <inheritdoc/>
    protected void AddObjectInfo(MetaItem parent, ObjectInfo info)
    {
      // Walks the registered object tree depth-first. A node with children becomes a drop-down and
      // is filled by a recursive call; a leaf becomes a clickable entry. For example, a group
      // holding two formats yields one drop-down node containing two leaves.
      foreach (ObjectInfo i in info.Items)
      {
        MetaItem meta;
        if (i.Items.Count > 0)
        {
          meta = new MetaItem(Res.Get(i.Text), i.Items.Count > 0 ? ItemOption.HasDropDown : 0, null, i.ImageIndex, "", null);
          AddObjectInfo(meta, i);
        }
        else
          meta = new MetaItem(Res.Get(i.Text), this,  i.Object);
        parent.AddSubItem(meta);
      }
    }

    /// <summary>
    /// Exports current slice by <paramref name="export"/>
    /// </summary>
    /// <param name="toolbar">The toolbar</param>
    /// <param name="export">The export object</param>
    protected void DoExport(Toolbar toolbar, ExportBase export)
    {
      ((toolbar as SliceGridToolbar)).Grid.Export(export);
    }

    /// <summary>
    /// Opens the upload dialog for the chosen cloud client, passing the grid's cube and slice. The
    /// client instance only selects the branch and is not passed to the dialog.
    /// </summary>
    protected void DoCloud(Toolbar toolbar, CloudStorageClient client)
    {
      SliceGridToolbar gridToolbar = toolbar as SliceGridToolbar;
      // The FTP server and user name come from the stored StorageSettings, and the third form
      // argument is an empty string.
      if (client is FtpStorageClient)
      {
        XmlItem settings = Config.Root.FindItem("FtpServer").FindItem("StorageSettings");
        string url = settings.GetProp("FtpServer");
        string login = settings.GetProp("FtpUsername");

        FtpStorageClientForm form = new FtpStorageClientForm(url, login, "", gridToolbar.Grid.Slice.Cube, gridToolbar.Grid.Slice);
        form.ShowDialog();
      }
      else if (client is DropboxStorageClient)
      {
        string token = Config.Root.FindItem("DropboxCloud").FindItem("StorageSettings").GetProp("AccessToken");
        // With no stored token, ApplicationInfoForm asks for one, and its AccessToken is read
        // after the dialog closes.
        if (string.IsNullOrEmpty(token))
        {
          ApplicationInfoForm infoForm = new ApplicationInfoForm();
          infoForm.ShowDialog();
          token = infoForm.AccessToken;
        }
        
        DropboxStorageClientForm form = new DropboxStorageClientForm(token, gridToolbar.Grid.Slice.Cube, gridToolbar.Grid.Slice);
        form.ShowDialog();
      }
      else if (client is GoogleDriveStorageClient)
      {
        XmlItem settings = Config.Root.FindItem("GoogleDriveCloud").FindItem("StorageSettings");
        string id = settings.GetProp("ClientId");
        string secret = settings.GetProp("ClientSecret");

        // If either the stored id or the secret is empty, both are replaced by the values entered
        // in ClientInfoForm.
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(secret))
        {
          ClientInfoForm infoForm = new ClientInfoForm();
          infoForm.ShowDialog();
          id = infoForm.Id;
          secret = infoForm.Secret;
        }
        GoogleDriveStorageClientForm clientForm = new GoogleDriveStorageClientForm(new ClientInfo("", id, secret), gridToolbar.Grid.Slice.Cube, gridToolbar.Grid.Slice);
        clientForm.ShowDialog();
      }
    }

    /// <summary>
    /// Save cube or schema
    /// </summary>
    /// <param name="toolbar">The toolbar</param>
    /// <param name="actionType">The save type (0 for cube, 1 for schema)</param>
    protected void DoSave(Toolbar toolbar, int actionType)
    {
      SliceGridToolbar gridToolbar = toolbar as SliceGridToolbar;
      SaveFileDialog sfd = new SaveFileDialog();
      // actionType 0 selects the cube format (.mdc); any other value selects the schema format
      // (.mds).
      if (actionType == 0)
      {
        sfd.DefaultExt = "mdc";
        sfd.Filter = Res.Get("Strings,sCubeFilter");
      }
      else
      {
        sfd.DefaultExt = "mds";
        sfd.Filter = Res.Get("Strings,sSchemaFilter");
      }
      // An empty DialogsDefaultPath falls back to the application folder. The path lives on the
      // toolbar, so the Save and Open dialogs share it.
      sfd.InitialDirectory = gridToolbar.DialogsDefaultPath == "" ? 
        Config.ApplicationFolder : gridToolbar.DialogsDefaultPath;
      if (sfd.ShowDialog() == DialogResult.OK)
      {
        switch (actionType)
        {
          case 0:
            gridToolbar.Grid.Slice.Cube.Save(sfd.FileName);
            break;
          case 1:
            // The schema save includes groups, filters and charts, combined as flags.
            gridToolbar.Grid.Slice.Save(sfd.FileName, 
              Types.SliceSaveExtras.Groups | Types.SliceSaveExtras.Filters | Types.SliceSaveExtras.Charts);
            break;
        }
        // Stores the chosen file's folder on the toolbar so the next Save or Open dialog starts
        // there. A cancelled dialog leaves it unchanged.
        gridToolbar.DialogsDefaultPath = Path.GetDirectoryName(sfd.FileName);
      }
    }


    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        // The value indexes the image list from SliceGridToolbar.GetImageList, and ToolbarItem
        // uses it to pick the button image.
        return 0;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sSave");
      }
    }

    /// <inheritdoc/>
    public override void DoChildClick(Toolbar toolbar, MetaItem child)
    {
      // Export and cloud leaves carry a Type, and each click creates a fresh instance of it. The
      // return keeps every typed child out of DoSave, even one that subclasses neither base.
      if (child.Data is Type)
      {
        Type t = (Type)child.Data;
        if (t.IsSubclassOf(typeof(ExportBase)))
        {
          DoExport(toolbar, Activator.CreateInstance(t) as ExportBase);
        }
        if (t.IsSubclassOf(typeof(CloudStorageClient)))
        {
          DoCloud(toolbar, Activator.CreateInstance(t) as CloudStorageClient);
        }
        return;
      }
      // Only the untyped save entries reach here.
      DoSave(toolbar, child.Index);
    }
  }

  /// <summary>
  /// Represents 'Open' button at Slice toolbar
  /// </summary>
  public class OpenSliceToolbarItem : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public OpenSliceToolbarItem()
    {
      // There are three entries: load cube, append to the cube, and load schema. The schema entry
      // starts a new group, which separates it from the two cube loads.
      Options = ItemOption.HasDropDown;
      AddSubItem(new MetaItem(
			Res.Get("Strings,sCubeLoad"),
			this));
      AddSubItem(new MetaItem(
			Res.Get("Strings,sCubeLoadAdditional"),
			this));
      AddSubItem(new MetaItem(
			Res.Get("Strings,sSchemaLoad"),
			ItemOption.StartGroup, this));
    }

    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 1;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sLoad");
      }
    }

    /// <inheritdoc/>
    public override void DoChildClick(Toolbar toolbar, MetaItem child)
    {
      SliceGridToolbar gridToolbar = toolbar as SliceGridToolbar;
      OpenFileDialog ofd = new OpenFileDialog();
      
      int actionType;

      // Children are matched by reference against their position in subItems: 0 loads a cube, 1
      // appends to it, and anything else loads a schema.
      if (child == subItems[0])
      {
        ofd.DefaultExt = "mdc";
        ofd.Filter = Res.Get("Strings,sCubeFilter");
        actionType = 0;
      }
      else if (child == subItems[1])
      {
        ofd.DefaultExt = "mdc";
        ofd.Filter = Res.Get("Strings,sCubeFilter");
        actionType = 1;
      }
      else
      {
        ofd.DefaultExt = "mds";
        ofd.Filter = Res.Get("Strings,sSchemaFilter");
        actionType = 2;
      }
      ofd.InitialDirectory = gridToolbar.DialogsDefaultPath == "" ? 
        Config.ApplicationFolder : gridToolbar.DialogsDefaultPath;
      if (ofd.ShowDialog() == DialogResult.OK)
      {
        switch (actionType)
        {
          case 0:
            // Cube loads run through ProgressForm.Run with the cube and a loading caption. The
            // lambda captures the dialog to read the chosen file name.
            ProgressForm.Run(gridToolbar.Grid.Slice.Cube, Res.Get("Strings,sLoading"), () => gridToolbar.Grid.Slice.Cube.Load(ofd.FileName));
            break;
          case 1:
            // Append adds the file's data to the current cube instead of replacing it with Load.
            ProgressForm.Run(gridToolbar.Grid.Slice.Cube, Res.Get("Strings,sLoading"), () => gridToolbar.Grid.Slice.Cube.Append(ofd.FileName));
            break;
          case 2:
           // The schema load is called directly, without a progress form.
           gridToolbar.Grid.Slice.Load(ofd.FileName);
            break;
        }
        // Keeps the folder of the opened file for the next dialog, the same way DoSave does.
        gridToolbar.DialogsDefaultPath = Path.GetDirectoryName(ofd.FileName);
      }
    }
  }

  /// <summary>
  /// Represents 'Clear' button at Slice toolbar
  /// </summary>
  class ClearSliceToolbarItem: SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 2;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sClearGrid");
      }
    }

    /// <inheritdoc/>
    public override ItemOption Options
    {
      get
      {
        // StartGroup makes ToolbarItem set BeginGroup, which begins a new visual group at this
        // button.
        return ItemOption.StartGroup;
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      ((SliceGridToolbar)toolbar).Grid.Slice.Clear();
    }
  }

  /// <summary>
  /// Represents 'Transpose' button at Slice toolbar
  /// </summary>
  class TransposeSliceToolbarItem : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 4;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sTranspose");
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      ((SliceGridToolbar)toolbar).Grid.Slice.Transpose();
    }
  }


  /// <summary>
  /// Represents 'Hide row zeros' button at Slice toolbar
  /// </summary>
  class HideRowZerosSliceToolbarItem : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 5;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sHideRowZeros");
      }
    }

    /// <inheritdoc/>
    public override ItemOption Options
    {
      get
      {
        // Check makes ToolbarItem.UpdateState read GetChecked whenever the button is enabled, so
        // the button shows the slice's current HideRowZeros value.
        return ItemOption.Check;
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      ((SliceGridToolbar)toolbar).Grid.Slice.HideRowZeros = !((SliceGridToolbar)toolbar).Grid.Slice.HideRowZeros;
    }

    /// <inheritdoc/>
    public override bool GetChecked(Toolbar toolbar)
    {
      // The check state is read from the slice, not stored on the button, so changes made
      // elsewhere show up on the next UpdateState.
      return ((SliceGridToolbar)toolbar).Grid.Slice.HideRowZeros;
    }
  }

  /// <summary>
  /// Represents 'Hide col zeros' button at Slice toolbar
  /// </summary>
  class HideColZerosSliceToolbarItem : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 6;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sHideColZeros");
      }
    }

    /// <inheritdoc/>
    public override ItemOption Options
    {
      get
      {
        // Works like the row version, but reads and toggles HideColZeros.
        return ItemOption.Check;
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      ((SliceGridToolbar)toolbar).Grid.Slice.HideColZeros = !((SliceGridToolbar)toolbar).Grid.Slice.HideColZeros;
    }

    /// <inheritdoc/>
    public override bool GetChecked(Toolbar toolbar)
    {
      return ((SliceGridToolbar)toolbar).Grid.Slice.HideColZeros;
    }
  }

  /// <summary>
  /// Menu container which contains sort types
  /// </summary>
  class SortSliceToolbarItem : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public SortSliceToolbarItem()
    {
      // The three check entries are, in order, sort by values, by totals and by Y selection.
      // GetChildChecked and DoChildClick both rely on this order.
      Options = ItemOption.HasDropDown;
      AddSubItem(new MetaItem(
        Res.Get("Strings,sSortByValues"),
        ItemOption.Check, this));
      AddSubItem(new MetaItem(
        Res.Get("Strings,sSortByTotals"),
        ItemOption.Check, this));
      AddSubItem(new MetaItem(
        Res.Get("Strings,sSortByYSelection"),
        ItemOption.Check, this));
    }

    /// <inheritdoc/>
    protected virtual Slice.AxisContainer GetContainer(Toolbar toolbar)
    {
      // Subclasses supply the axis here, and GetChildChecked and DoChildClick dereference whatever
      // this returns.
      return null;
    }

    public override bool GetChildChecked(Toolbar toolbar, MetaItem child)
    {
      Slice.AxisContainer axis = GetContainer(toolbar);
      if (child == subItems[0])
      {
        return axis.AxisSortType == Types.AxisSortType.ByAxisValue;
      }
      else if (child == subItems[1])
      {
        return axis.AxisSortType == Types.AxisSortType.ByTotalValue;
      }
      // Any child other than the first two counts as the selection-sort entry.
      return axis.AxisSortType == Types.AxisSortType.BySelected;
    }

    public override void DoChildClick(Toolbar toolbar, MetaItem child)
    {
      Types.AxisSortType sortType;
      if (child == subItems[0])
      {
        sortType = Types.AxisSortType.ByAxisValue;
      }
      else if (child == subItems[1])
      {
        sortType = Types.AxisSortType.ByTotalValue;
      }
      else
        sortType = Types.AxisSortType.BySelected;
      // Setting the sort type on the container takes effect on the axis that GetContainer returns:
      // rows or columns.
      GetContainer(toolbar).AxisSortType = sortType;
    }
  }

  /// <summary>
  /// Represents 'Row sort' button at Slice toolbar
  /// </summary>
  class RowSortSliceToolbarItem : SortSliceToolbarItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 7;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sRowSort");
      }
    }

    /// <inheritdoc/>
    protected override Slice.AxisContainer GetContainer(Toolbar toolbar)
    {
      // Row sorting acts on the slice's Y axis container.
      return ((toolbar as SliceGridToolbar)).Grid.Slice.YAxisContainer;
    }
  }

  /// <summary>
  /// Represents 'Col sort' button at Slice toolbar
  /// </summary>
  class ColSortSliceToolbarItem : SortSliceToolbarItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 8;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sColSort");
      }
    }

    /// <inheritdoc/>
    protected override Slice.AxisContainer GetContainer(Toolbar toolbar)
    {
      // Column sorting acts on the slice's X axis container.
      return ((toolbar as SliceGridToolbar)).Grid.Slice.XAxisContainer;
    }
  }

  /// <summary>
  /// Represents 'Edit measures' button at Slice toolbar
  /// </summary>
  class EditMeasuresSliceToolbarItems : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 9;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sEditMeasures");
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      SliceGridToolbar gridToolbar = toolbar as SliceGridToolbar;
      // A SelectedMeasure of -1 means no measure is selected, and then the click does nothing.
      int i = gridToolbar.Grid.DataZone.SelectedMeasure;
      if (i != -1)
      {
        // The three measure buttons differ only in the integer they pass to
        // MeasureEditorForm.Edit: 0 here, 2 for highlight and 3 for display format.
        MeasureEditorForm.Edit(gridToolbar.Grid.Slice.MeasuresContainer.GetMeasureField(i), 0);
      }
    }
  }

  /// <summary>
  /// Represents 'Highlight data' button at Slice toolbar
  /// </summary>
  class DataHighlightSliceToolbarItems : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 10;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Highlight,Default,DataHighlight");
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      SliceGridToolbar gridToolbar = toolbar as SliceGridToolbar;
      int i = gridToolbar.Grid.DataZone.SelectedMeasure;
      if (i != -1)
      {
        MeasureEditorForm.Edit(gridToolbar.Grid.Slice.MeasuresContainer.GetMeasureField(i), 2);
      }
    }
  }

  /// <summary>
  /// Represents 'Display Format' button at Slice toolbar
  /// </summary>
  class DisplayFormatSliceToolbarItems : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 11;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sDisplayFormat");
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      SliceGridToolbar gridToolbar = toolbar as SliceGridToolbar;
      int i = gridToolbar.Grid.DataZone.SelectedMeasure;
      if (i != -1)
      {
        MeasureEditorForm.Edit(gridToolbar.Grid.Slice.MeasuresContainer.GetMeasureField(i), 3);
      }
    }
  }

  /// <summary>
  /// Represents 'Field list' button at Slice toolbar
  /// </summary>
  class FieldListSliceToolbarItems : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 12;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sFieldList");
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      (toolbar as SliceGridToolbar).Grid.ShowFieldsEditor();
    }
  }

  /// <summary>
  /// Represents 'Options' button at Slice toolbar
  /// </summary>
  class OptionsSliceToolbarItems : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 13;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Forms,CubeOptions");
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      // The options form is shown modally over the grid's current slice.
      CubeOptionsForm form = new CubeOptionsForm((toolbar as SliceGridToolbar).Grid.Slice);
      form.ShowDialog();
    }
  }

  /// <summary>
  /// Represents 'Script' button at Slice toolbar
  /// </summary>
  class ScriptSliceToolbarItems : SliceGridMetaItem
  {
    /// <inheritdoc/>
    public override int ImageIndex
    {
      get
      {
        return 25;
      }
    }

    /// <inheritdoc/>
    public override string Tooltip
    {
      get
      {
        return Res.Get("Strings,sCode");
      }
    }

    /// <inheritdoc/>
    public override void DoClick(Toolbar toolbar)
    {
      var sliceGridToolbar = toolbar as SliceGridToolbar;
      // prepare slice for CodeDesigner
      sliceGridToolbar.Grid.Slice.CodeDesigner.UpdateLanguage();
      sliceGridToolbar.Grid.Slice.CodeDesigner.Execute();
    }
  }
  #endregion



  /// <summary>
  /// Represents the grid toolbar
  /// </summary>
  [ToolboxItem(true)]
  public class SliceGridToolbar : Toolbar
  {
    /// <summary>
    /// The static constructor runs Config.Init once, before the first toolbar is created, so the
    /// Config.Root settings and ApplicationFolder that the items read are ready.
    /// </summary>
    static SliceGridToolbar()
    {
      Config.Init();
    }

    /// <summary>
    /// Holds the grid the toolbar acts on. It is null until assigned, and the item actions
    /// dereference it.
    /// </summary>
    private SliceGrid grid;

    /// <inheritdoc/>
    internal override ImageList GetImageList()
    {
      return Res.GetImages("grid");
    }

    /// <inheritdoc/>
    public override List<MetaItem> ToolItems
    {
      get
      {
        // The order added here is the button order. Each read builds new item instances, and
        // DoGetMetaItems lets an OnGetMetaItems subscriber return a different list.
        List<MetaItem> items = new List<MetaItem>();
        items.Add(new SaveSliceToolbarItems());
        items.Add(new OpenSliceToolbarItem());
        items.Add(new ClearSliceToolbarItem());
        items.Add(new TransposeSliceToolbarItem());
        items.Add(new HideRowZerosSliceToolbarItem());
        items.Add(new HideColZerosSliceToolbarItem());
        items.Add(new RowSortSliceToolbarItem());
        items.Add(new ColSortSliceToolbarItem());
        items.Add(new EditMeasuresSliceToolbarItems());
        items.Add(new DataHighlightSliceToolbarItems());
        items.Add(new DisplayFormatSliceToolbarItems());
        items.Add(new FieldListSliceToolbarItems());
        items.Add(new ScriptSliceToolbarItems());
        items.Add(new OptionsSliceToolbarItems());
        return DoGetMetaItems(items);
      }
    }

    private void gridChange(object sender, EventArgs e)
    {
      // Every Change on the grid re-evaluates the visible, enabled and checked state of the
      // top-level buttons.
      UpdateState();
    }

    /// <summary>
    /// A grid that toolbar belongs to
    /// </summary>
    public SliceGrid Grid
    {
      get
      {
        return grid;
      }
      set
      {
        // Assigning the same grid does nothing. Otherwise the old grid's Change handler is removed
        // first, so the old grid stops refreshing this toolbar. Null is accepted, and state is
        // refreshed after the switch.
        if (grid != value)
        {
          if (grid != null)
          {
            grid.Change -= gridChange;
          }
          grid = value;
          if (grid != null)
          {
            grid.Change += gridChange;
          }
          UpdateState();
        }
      }
    }

    /// <summary>
    /// An empty string means the dialogs start in Config.ApplicationFolder.
    /// </summary>
    private string dialogsDefaultPath = "";

    /// <summary>
    /// A default path for common file dialogs
    /// </summary>
    [DefaultValue("")]
    public string DialogsDefaultPath
    {
      get
      {
        return dialogsDefaultPath;
      }
      set
      {
        dialogsDefaultPath = value;
      }
    }
  }


  #region Internal classes


  /// <summary>
  /// Converts the meta item into the button.
  /// </summary>
  [ToolboxItem(false)]
  class ToolbarItem : ButtonItem, IMetaContainer
  {
    /// <summary>
    /// Converting meta
    /// </summary>
    protected MetaItem meta;

    /// <summary>
    /// Toolbar that contains the item
    /// </summary>
    protected Toolbar toolbar;

    /// <summary>
    /// Creates a new instance of ToolbarItem
    /// </summary>
    /// <param name="toolbar">Toolbar that will contain the item</param>
    /// <param name="meta">Meta item that will be converted into the button</param>
    public ToolbarItem(Toolbar toolbar, MetaItem meta)
    {
      this.toolbar = toolbar;
      this.meta = meta;
      // Subscribing to OnUpdate keeps the button's text, image and tooltip in step with later
      // changes to the meta item.
      this.meta.OnUpdate += DoMetaUpdate;
      ButtonStyle = eButtonStyle.ImageAndText;
      // Called once directly, with null arguments, to set the initial text, image and tooltip.
      DoMetaUpdate(meta, null);
      BeginGroup = (meta.Options & ItemOption.StartGroup) != 0;
      // Any item with sub-items gets a drop-down, whichever option names it (the cube export
      // marks none).
      if (meta.GetSubItems() != null)
      {
        // Each sub-item becomes a nested ToolbarItem on the same toolbar, and that recursion
        // builds drop-downs of any depth.
        MetaItem[] items = meta.GetSubItems();
        if (items != null)
        {
          foreach (MetaItem subMeta in items)
          {
            SubItems.Add(new ToolbarItem(toolbar, subMeta));
          }
        }
      }
    }

    private void DoMetaUpdate(object sender, EventArgs e)
    {
      this.Text = meta.Text;
      int ind = meta.ImageIndex;
      ImageList lst = toolbar.GetImageList();
      // An index of -1, or a missing image list, leaves the current Image untouched.
      if (ind != -1 && lst != null)
      {
        this.Image = lst.Images[ind];
      }
      this.Tooltip = meta.Tooltip;
    }

    /// <summary>
    /// Raises the ButtonClick event.
    /// </summary>
    protected override void OnClick()
    {
      // Clicks go through the toolbar so an OnMetaClick handler can run first and skip the default
      // action by clearing UseDefault.
      toolbar.DoButtonClick(this);
    }

    /// <summary>
    /// Raises the PopupOpen event.
    /// </summary>
    /// <param name="e">Event arguments that contains a popup item.</param>
    protected override void OnPopupOpen(PopupOpenEventArgs e)
    {
      // update Check properties of child items
      if (meta != null)
      {
        // Toolbar.UpdateState refreshes only top-level buttons, so the check marks of drop-down
        // entries are updated here each time the popup opens.
        foreach (ButtonItem b in this.SubItems)
        {
          if (b is ToolbarItem)
          {
            ToolbarItem bb = (ToolbarItem)b;
            if ((bb.meta.Options & ItemOption.Check) != 0)
            {
              b.Checked = bb.meta.GetChecked(toolbar);
            }
          }
        }
      }
      base.OnPopupOpen(e);
    }

    /// <inheritdoc/>
    public MetaItem GetMeta()
    {
      return meta;
    }

    private bool CheckVisible()
    {
      return toolbar.CheckVisible(meta);
    }

    /// <inheritdoc/>
    public void UpdateState()
    {
      // Visibility can be vetoed by OnGetMetaVisible. A button is enabled only when it has a meta
      // item whose GetEnabled returns true, and its check state is refreshed only while it is
      // enabled.
      this.Visible = CheckVisible();
      this.Enabled = meta != null && meta.GetEnabled(toolbar);
      if (this.Enabled && (meta.Options & ItemOption.Check) != 0)
      {
        this.Checked= meta.GetChecked(toolbar);
      }
    }
  }
  #endregion
}
