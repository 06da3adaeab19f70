/*
 * A Windows Forms control that edits one calculation of a slice, either as a free-text expression
 * or as the name of a script event handler. Setting Slice, EventHandler, CalculationType or
 * AllowTypeChange calls UpdateControl, which refills the combo with the slice's handlers for the
 * event type, syncs the radio buttons and switches the combo between free text and list-only. The
 * "..." button opens the expression editor, or generates or locates a handler and runs the slice's
 * code designer. Slice must be set before a non-null EventHandler, since the refill reads the
 * slice's CodeHelper.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using FastReport.Olap.Utils;
using FastReport.Olap.Slice;
using FastReport.Olap.Forms;

namespace FastReport.Olap.Code.Editor
{
  [ToolboxItem(false)]
  public class CalculationEditor: UserControl
  {
    /// <summary>
    /// Delegate type whose handlers fill the combo; while null the list stays empty.
    /// </summary>
    private Type eventHandler;
    private Slice.Slice slice;
    private string emptyPrefix = "New";
    private string objectName = "";
    private CalculationType calculationType;
    private bool allowTypeChange = true;
    private bool useFields;
    private IContainer components;
    private TableLayoutPanel typePanel;
    private Button btn;
    private ComboBox editor;
    private RadioButton rbExpression;
    private RadioButton rbScriptMethod;

    public CalculationEditor()
    {
      InitializeComponent();
      // The designer's default captions are replaced with localized strings.
      rbExpression.Text = Res.Get("Strings,sExpression");
      rbScriptMethod.Text = Res.Get("Strings,sScriptMethod");
    }
    
    /// <summary>
    /// Setting Checked here can raise CheckedChanged, which sets CalculationType to the same value
    /// and calls this again; the second pass changes nothing, so it stops.
    /// </summary>
    private void UpdateControl()
    {
      UpdateCombo();
      rbExpression.Enabled = allowTypeChange;
      rbScriptMethod.Enabled = allowTypeChange;
      rbExpression.Checked = calculationType == CalculationType.Expression;
      rbScriptMethod.Checked = calculationType == CalculationType.ScriptMethod;
      // DropDownList limits a script method to the handlers listed; an expression can be typed
      // freely.
      editor.DropDownStyle = calculationType == CalculationType.Expression ? 
        ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
    }

    private void UpdateCombo()
    {
      // The text is kept: a script method stays chosen when the list is filled again.
      string value = editor.Text;
      editor.Items.Clear();
      if (eventHandler != null)
      {
        var events = slice.CodeHelper.GetEvents(eventHandler);
        editor.Items.AddRange(events.ToArray());
      }
      editor.Text = value;
    }

    private string GenerateEvent()
    {
      // Falls back to EmptyPrefix when ObjectName is not a valid identifier in the script's
      // language.
      string name = slice.CodeHelper.GetCodeProvider().IsValidIdentifier(ObjectName) ? 
        ObjectName : EmptyPrefix;
      string eventName = EventHandler.Name;
      // Trims the 12-character "EventHandler" suffix: ObjectName "Sales" with type
      // CalcEventHandler gives "Sales_Calc".
      if (eventName.EndsWith("EventHandler"))
        eventName = eventName.Remove(eventName.Length - 12);
      name += "_" + eventName;

      // The handler is added to the script before the designer opens, so the user lands on it.
      Slice.CodeHelper.AddHandler(EventHandler, name);
      return name;
    }

    #region Properties
    public string EmptyPrefix
    {
      get { return emptyPrefix; }
      set { emptyPrefix = value; }
    }

    public Type EventHandler
    {
      get { return eventHandler; }
      set 
      {
        eventHandler = value; 
        UpdateControl();
      }
    }

    public CalculationType CalculationType
    {
      get { return calculationType; }
      set 
      { 
        calculationType = value; 
        UpdateControl(); 
      }
    }

    public bool AllowTypeChange
    {
      get { return allowTypeChange; }
      set 
      { 
        allowTypeChange = value; 
        UpdateControl(); 
      }
    }

    /// <summary>
    /// Passed to the expression editor form when it opens.
    /// </summary>
    public bool UseFields
    {
      get { return useFields; }
      set { useFields = value; }
    }
    
    public Slice.Slice Slice
    {
      get { return slice; }
      set 
      { 
        slice = value; 
        UpdateControl(); 
      }
    }

    public string Value
    {
      get { return editor.Text; }
      set { editor.Text = value; }
    }

    /// <summary>
    /// Base of generated handler names.
    /// </summary>
    public string ObjectName
    {
      get { return objectName; }
      set { objectName = value; }
    }
    #endregion Properties

    #region Event Handlers

    private void btn_Click(object sender, EventArgs e)
    {
      switch (calculationType)
      {
        case CalculationType.Expression:
        {
          ExpressionEditorForm formExpression = new ExpressionEditorForm(slice);
          formExpression.UseFields = UseFields;
          formExpression.ExpressionText = Value;
          // Value changes only when the dialog returns OK.
          if (formExpression.ShowDialog() == DialogResult.OK)
            Value = formExpression.ExpressionText;
          break;
        }
        case CalculationType.ScriptMethod:
        {
          // Called before a handler is generated or located.
          slice.CodeDesigner.UpdateLanguage();
          string eventName = Value;
          if (eventName == "") // generate new name for the new event handler
            eventName = GenerateEvent();
          else // try to locate the existing event handler
            this.Slice.CodeHelper.LocateHandler(eventName);

          // execute the code editor
          if (slice.CodeDesigner.Execute())
          {
            // Reached only when the code editor reports success, so a cancelled edit leaves Value
            // unchanged. The list is filled first: a script method is picked from it.
            UpdateControl();
            Value = eventName;
          }
          break;
        }
      }
    }

    /// <summary>
    /// Both radio buttons share this handler. The type is read from rbExpression alone, since
    /// exactly one of the pair is checked. The property also sets the combo's style for the type.
    /// </summary>
    private void rbExpression_CheckedChanged(object sender, EventArgs e)
    {
      CalculationType = rbExpression.Checked ? CalculationType.Expression : CalculationType.ScriptMethod;
    }
    #endregion Event Handlers
          
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// A three-column, two-row table: the combo spans the two 50% columns of the 21-pixel top row
    /// beside the 27-pixel "..." button, and the radio buttons share the second row, both wired to
    /// one handler.
    /// </summary>
    private void InitializeComponent()
    {
            this.typePanel = new System.Windows.Forms.TableLayoutPanel();
            this.btn = new System.Windows.Forms.Button();
            this.editor = new System.Windows.Forms.ComboBox();
            this.rbExpression = new System.Windows.Forms.RadioButton();
            this.rbScriptMethod = new System.Windows.Forms.RadioButton();
            this.typePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // typePanel
            // 
            this.typePanel.ColumnCount = 3;
            this.typePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.typePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.typePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.typePanel.Controls.Add(this.btn, 2, 0);
            this.typePanel.Controls.Add(this.editor, 0, 0);
            this.typePanel.Controls.Add(this.rbExpression, 0, 1);
            this.typePanel.Controls.Add(this.rbScriptMethod, 1, 1);
            this.typePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.typePanel.Location = new System.Drawing.Point(0, 0);
            this.typePanel.Name = "typePanel";
            this.typePanel.RowCount = 2;
            this.typePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.typePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.typePanel.Size = new System.Drawing.Size(299, 42);
            this.typePanel.TabIndex = 16;
            // 
            // btn
            // 
            this.btn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn.Location = new System.Drawing.Point(272, 0);
            this.btn.Margin = new System.Windows.Forms.Padding(0);
            this.btn.Name = "btn";
            this.btn.Size = new System.Drawing.Size(27, 21);
            this.btn.TabIndex = 17;
            this.btn.Text = "...";
            this.btn.UseVisualStyleBackColor = true;
            this.btn.Click += new System.EventHandler(this.btn_Click);
            // 
            // editor
            // 
            this.typePanel.SetColumnSpan(this.editor, 2);
            this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editor.FormattingEnabled = true;
            this.editor.Location = new System.Drawing.Point(0, 0);
            this.editor.Margin = new System.Windows.Forms.Padding(0);
            this.editor.Name = "editor";
            this.editor.Size = new System.Drawing.Size(272, 21);
            this.editor.TabIndex = 16;
            // 
            // rbExpression
            // 
            this.rbExpression.AutoSize = true;
            this.rbExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbExpression.Location = new System.Drawing.Point(0, 21);
            this.rbExpression.Margin = new System.Windows.Forms.Padding(0);
            this.rbExpression.Name = "rbExpression";
            this.rbExpression.Size = new System.Drawing.Size(136, 21);
            this.rbExpression.TabIndex = 18;
            this.rbExpression.TabStop = true;
            this.rbExpression.Text = "Expression";
            this.rbExpression.UseVisualStyleBackColor = true;
            this.rbExpression.CheckedChanged += new System.EventHandler(this.rbExpression_CheckedChanged);
            // 
            // rbScriptMethod
            // 
            this.rbScriptMethod.AutoSize = true;
            this.rbScriptMethod.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rbScriptMethod.Location = new System.Drawing.Point(136, 21);
            this.rbScriptMethod.Margin = new System.Windows.Forms.Padding(0);
            this.rbScriptMethod.Name = "rbScriptMethod";
            this.rbScriptMethod.Size = new System.Drawing.Size(136, 21);
            this.rbScriptMethod.TabIndex = 19;
            this.rbScriptMethod.TabStop = true;
            this.rbScriptMethod.Text = "Script method";
            this.rbScriptMethod.UseVisualStyleBackColor = true;
            this.rbScriptMethod.CheckedChanged += new System.EventHandler(this.rbExpression_CheckedChanged);
            // 
            // CalculationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.typePanel);
            this.Name = "CalculationEditor";
            this.Size = new System.Drawing.Size(299, 42);
            this.typePanel.ResumeLayout(false);
            this.typePanel.PerformLayout();
            this.ResumeLayout(false);

    }
  }
}
