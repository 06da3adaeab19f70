using System;
using System.Windows.Forms;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
  /// <summary>
  /// Popup of the status bar's TopN button: the TopNs of a slice, each with a check that turns it
  /// on or off when the popup closes with OK.
  /// </summary>
  public class TopNPopup : CustomFilterPopup
  {
    private Slice.Slice slice;

    public TopNPopup(Form ownerForm) : base(ownerForm)
    {
    }

    /// <summary>The TopNs listed, one node each.</summary>
    public new TopNDataProvider DataProvider
    {
      get { return (TopNDataProvider)base.DataProvider; }
      set { base.DataProvider = value; }
    }

    /// <summary>The slice whose TopNs are listed.</summary>
    public Slice.Slice Slice
    {
      get { return slice; }
      set
      {
        slice = value;
        DataProvider = new TopNDataProvider(value);
        ClearFooter();
        AddFooterButton(Res.GetImage("popup", 0), false, Res.Get("Strings,sSelectAll"), new EventHandler(SelectAll_Click));
        AddFooterButton(Res.GetImage("popup", 1), false, Res.Get("Strings,sClearAll"), new EventHandler(ClearAll_Click));
        AddFooterButton(Res.GetImage("popup", 3), true, Res.Get("Strings,sOkBtn"), new EventHandler(Ok_Click));
        AddFooterButton(Res.GetImage("popup", 4), true, Res.Get("Strings,sCancelBtn"), new EventHandler(Cancel_Click));
      }
    }
  }
}
