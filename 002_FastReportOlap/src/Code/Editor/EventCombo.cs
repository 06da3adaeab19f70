/*
 * A user control that pairs a combo box of existing handler names with a "..." button that opens
 * the slice's code designer. Assigning EventHandler or Slice refills the list from the slice's
 * code helper, and UpdateItems reads slice whenever an event type is set. The button either
 * creates a handler when the text is empty or locates the typed one, and the name is written back
 * only if the designer's Execute returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FastReport.Olap.Slice;

namespace FastReport.Olap.Code.Editor
{
  [ToolboxItem(false)]
  public partial class EventCombo : UserControl
  {
    private Type eventHandler;
    private Slice.Slice slice;
    /// <summary>
    /// Used in place of ObjectName when that name is not a valid identifier for the current code
    /// provider.
    /// </summary>
    private string emptyPrefix = "New"; 
    private string objectName = "";
    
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
        UpdateItems();
      }
    }
    
    public Slice.Slice Slice 
    { 
      get { return slice; }
      set 
      { 
        slice = value; 
        UpdateItems();
      }
    }
    
    public string Value
    {
      get { return combo.Text; }
      set { combo.Text = value; }
    }
    
    public string ObjectName 
    { 
      get { return objectName; }
      set { objectName = value; } 
    }
    
    private void UpdateItems()
    {
      combo.Items.Clear();
      if(eventHandler != null)
      {
        List<string> events = slice.CodeHelper.GetEvents(eventHandler);
        combo.Items.AddRange(events.ToArray());
      }
    }
    
    private string GenerateEvent()
    {
      // For example, ObjectName "Cell1" with a delegate type named ClickEventHandler gives
      // "Cell1_Click", while an invalid object name gives "New_Click".
      string newObjectName = slice.CodeHelper.GetCodeProvider().IsValidIdentifier(ObjectName) ? ObjectName : emptyPrefix;
      string eventHandlerName = EventHandler.Name;
      if(eventHandlerName.EndsWith("EventHandler"))
        eventHandlerName = eventHandlerName.Remove(eventHandlerName.Length - "EventHandler".Length);
      newObjectName += "_" + eventHandlerName;
      slice.CodeHelper.AddHandler(eventHandler, newObjectName);
      return newObjectName;
    }

    private void btn_Click(object sender, EventArgs e)
    {
      Slice.CodeDesigner.UpdateLanguage();
      string newValue = Value;
      if(newValue == "")
        newValue = GenerateEvent();
      else
        Slice.CodeHelper.LocateHandler(newValue);
      // If Execute returns false, the combo text and item list stay as they were.
      if(Slice.CodeDesigner.Execute())
      {
        Value = newValue;
        UpdateItems();
      }  
    }
    
    public EventCombo()
    {
      InitializeComponent();
    }
  }
}
