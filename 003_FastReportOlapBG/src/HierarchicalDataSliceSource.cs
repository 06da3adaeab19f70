using System;
using System.Collections.Generic;
using System.ComponentModel;
#if FRCORE
using FastReport.Data;
#else
using FastReport.BG.Data;
#endif

namespace FastReport.Olap.BG
{
  /// <summary>
  /// Represents the hierarchic slice datasource.
  /// Inherits from HierarchicalDataSourceBase class.
  /// </summary>
  [ToolboxItem(true)]
  public class HierarchicalDataSliceSource : HierarchicalDataSourceBase
  {
    #region Fields

    /// <summary>
    /// Contains source slice.
    /// </summary>
    private Slice.Slice slice;

    /// <summary>
    /// Contains root record.
    /// </summary>
    private HierarchicalRootRecord root = new HierarchicalRootRecord();

    /// <summary>
    /// Contains current export axis.
    /// </summary>
    private Types.AxisRegion axis = Types.AxisRegion.Rows;

    /// <summary>
    /// Contains current value member.
    /// </summary>
    private string valueMember = "";

    /// <summary>
    /// Contains value fields.
    /// </summary>
    private List<string> valueFields = new List<string>();

    /// <summary>
    /// Contains records.
    /// </summary>
    private HierarchicalRecords records = null;

    /// <summary>
    /// Contains current level.
    /// </summary>
    private HierarchicalRecords level = null;

    #endregion //Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="HierarchicalDataSliceSource"/> class.
    /// </summary>
    public HierarchicalDataSliceSource()
    {
      root.Change += Root_Change;
    }

    #endregion //Constructors
    #region Event handlers

    /// <summary>
    /// Handles the Change event of the Root control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void Root_Change(object sender, EventArgs e)
    {
      DoChange();
    }

    #endregion //Event handlers

    #region Properties
    #region Public Properties

    /// <inheritdoc/>
    [Browsable(false)]
    public override HierarchicalRecords Records
    {
      get
      {
        if (root.Children == null)
          LoadRecords(Types.SliceAlerts.None);
        return root.Children;
      }
    }

    /// <inheritdoc/>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override HierarchicalRootRecord Root
    {
      get
      {
        if (root.Children == null)
          LoadRecords(Types.SliceAlerts.None);
        return root;
      }
    }

    /// <summary>
    /// Gets or sets the source slice.
    /// </summary>
    [Category("Data")]
    [DefaultValue(null)]
    public Slice.Slice Slice
    {
      get { return slice; }
      set 
      {
        if (slice != value)
        {
          if (slice != null)
            slice.AlertEventHandler -= new Types.SliceAlertEventHandler(sliceAlert);
          slice = value;
          if (slice != null)
            slice.AlertEventHandler += new Types.SliceAlertEventHandler(sliceAlert);
          LoadValueFields();
          LoadRecords(Types.SliceAlerts.None);
        }
      }
    }

    /// <summary>
    /// Gets or sets the export axis.
    /// </summary>
    [Category("Data")]
    [DefaultValue(Types.AxisRegion.Rows)]
    public Types.AxisRegion Axis
    {
      get { return axis; }
      set 
      {
        if (axis != value)
        {
          axis = value;
          LoadRecords(Types.SliceAlerts.None);
        }
      }
    }

    /// <inheritdoc/>
    [Browsable(true)]
    [DefaultValue("")]
    [Category("Data")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override string ValueMember
    {
      get { return valueMember; }
      set
      {
        if (valueMember != value)
        {
          valueMember = value;
          LoadRecords(Types.SliceAlerts.None);
          DoValueMemberChange();
        }
      }
    }

    #endregion // Public Properties
    #endregion //Properties
    #region Private Methods

    /// <summary>
    /// Slice has been changed.
    /// </summary>
    /// <param name="sender">The object which raised the event</param>
    /// <param name="e">Arguments of the event</param>
    private void sliceAlert(Component sender, Types.SliceAlertEventArgs e)
    {
      switch (e.AlertType)
      {
        case Types.AlertType.SliceProperties:
          break;
        case Types.AlertType.Measures:
          LoadValueFields();
          LoadRecords(e.SliceAlerts);
          break;
      }
    }

    #endregion //Private Methods
    #region Internal Methods

    /// <summary>
    /// Export data from slice according to our needs.
    /// </summary>
    /// <param name="alerts">Alerts for datasource</param>
    internal virtual void LoadRecords(Types.SliceAlerts alerts)
    {
      if (slice != null)
      {
        if (slice.MeasuresContainer.MeasuresCount > 0)
        {
          if (valueFields.Count > 0 && !valueFields.Contains(valueMember))
          {
            valueMember = valueFields[0];
            DoValueMemberChange();
          }
        }
      }

      records = new HierarchicalRecords(null);
      level = records;

      if (slice != null)
        slice.GetHierarchicalData(new Slice.HierarchicalDataParams() { axis = axis, measureName = ValueMember }, DataHandler);

      root.SetChildren(records);

      DoChange();
    }

    /// <summary>
    /// Fill collection records using data from hierarchicalData parameter.
    /// </summary>
    /// <param name="Sender">Current slice</param>
    /// <param name="hierarchicalDataParams">Current HierarchicalDataParams</param>
    /// <param name="levelIndex">Current index level</param>
    /// <param name="levelText">Current level text</param>
    /// <param name="levelValue">Current level value</param>
    private void DataHandler(Slice.Slice Sender, Slice.HierarchicalDataParams hierarchicalDataParams, int levelIndex, string levelText, double levelValue)
    {
      if (levelIndex == -1) // level of root
      {
        root.Text = levelText;
        root.Value = levelValue;
      }
      else
      {
        if (levelIndex > level.Level) // this is child level of current level
          level = level[level.Count - 1].Children;
        else if (levelIndex < level.Level) // this is parent level of current level
          while (levelIndex < level.Level)
          {
            if (level.Level == 1)// this is first level
            {
              level = records;
            }
            else
            {
              level = level[level.Count - 1].Parent.Parent.Children;
            }
          }

        level.Add(new HierarchicalRecord(levelText, levelValue));
      }
    }

    /// <inheritdoc/>
    public override IEnumerable<string> GetValueMembers()
    {
      return valueFields;
    }

    /// <summary>
    /// Loads the value fields.
    /// </summary>
    private void LoadValueFields()
    {
      if (slice != null)
      {
        if (this.valueFields.Count != slice.MeasuresContainer.MeasuresCount)
        {
          valueFields = new List<string>();
          for (int i = 0; i < slice.MeasuresContainer.MeasuresCount; i++)
          {
            valueFields.Add(slice.MeasuresContainer.MeasureFields[i].Name);
          }

          DoValueMembersChange();
        }
        else
        {
          bool changed = false;
          for (int i = 0; i < slice.MeasuresContainer.MeasuresCount; i++)
          {
            if (valueFields[i] != slice.MeasuresContainer.MeasureFields[i].Name)
            {
              changed = true;
              valueFields[i] = slice.MeasuresContainer.MeasureFields[i].Name;
            }
          }

          if (changed)
          {
            DoValueMembersChange();
          }
        }
      }
      else if (valueFields != null && valueFields.Count > 0)
      {
        valueFields = new List<string>();
        DoValueMembersChange();
      }
    }

    #endregion //Internal Methods
  }
}
