using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FastReport.Olap.Styling;
using FastReport.Olap.Types;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Represents a container for slice field.
    /// </summary>
    public class SliceFieldsZone : ItemsZone
    {
        // function that returns slice
        private Slice.Slice GetSlice()
        {
            return (ZoneOwner as SliceGrid).Slice;
        }
        
        #region Protected members

        /// <summary>
        /// Gets the number of items in the container. For slice fields container is 1.
        /// </summary>
        protected override int ItemCount
        {
            get 
            {
                // This zone always shows a single item, the field-list button, but only while the
                // grid has a slice.
                if (GetSlice() != null)
                    return 1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Gets the reference to the specified item. For slice fields container is <see cref="SliceFieldsCollection"/>.
        /// </summary>
        /// <param name="Index">An index of the item to get.</param>
        /// <returns>A reference to the item with the specified index.</returns>
        public override object GetItem(int Index)
        {
            Slice.Slice slice = GetSlice();
            return slice == null ? null : slice.SliceFields;
        }

        /// <summary>
        /// Gets the options for item.
        /// </summary>
        /// <param name="item">Item reference.</param>
        /// <returns>Template options.</returns>
        protected override ItemOptions GetItemOptions(object item)
        {
            if ((Restrictions & ZoneRestrictions.DontShowFunctionButton) != 0)
                return ItemOptions.None;
            else
                return ItemOptions.DropDown;
        }

        /// <summary>
        /// Gets the width of the item.
        /// </summary>
        /// <param name="Index">An index of the item.</param>
        /// <returns>Item's width.</returns>
        protected override int GetItemWidth(int Index)
        {
            return ZoneOwner.DefaultColumnWidth;
        }

        /// <summary>
        /// Gets the text of the item.
        /// </summary>
        /// <param name="item">Item reference.</param>
        /// <returns>Item's text.</returns>
        protected override string GetItemText(object item)
        {
            return Res.Get("Strings,sFieldList");
        }
        
        /// <summary>
        /// Creates the popup for item.
        /// </summary>
        /// <param name="item">Item reference.</param>
        /// <returns>Popup.</returns>
        protected override PopupWindow CreatePopupWindow(object item)
        {
            if ((Restrictions & ZoneRestrictions.DontShowPopupMenu) != 0)
                return null;
            SliceFieldsPopup popup = new SliceFieldsPopup(FindForm());
            popup.Slice = GetSlice();
            if (ZoneOwner.AutoExpandPopups)
                popup.ExpandAll();
            return popup;
        }

        /// <summary>
        /// Determines whether the container accepts drop.
        /// </summary>
        /// <param name="dragItem">Item being dragged.</param>
        /// <returns><b>True</b> if the container can accept this item (field); otherwise, <b>false</b>.</returns>
        protected override bool AcceptDrag(object dragItem)
        {
            // The combined measures field is checked first and refused. It would otherwise match a
            // broader test below, and the measures field must not be dropped onto the field list.
            if (dragItem is MeasuresField)
                return false;
            if (dragItem is AxisField || dragItem is MeasureField)
                return true;
            return false;
        }

        /// <summary>
        /// Deleting axis or measure fields, which dragged from another container and dropped here.
        /// </summary>
        /// <param name="drgevent">Drag event being processed.</param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            object dragObject = GetDragObject(drgevent);
            // Dropping onto the field list removes the field: an axis field leaves its own
            // container and a measure is deleted from the slice. The base handler is called only
            // after the removal.
            if (dragObject is AxisField)
                (dragObject as AxisField).ItemsContainer.
                     RemoveAxisField(dragObject as AxisField);
            else if (dragObject is MeasureField)
                GetSlice().MeasuresContainer.DeleteMeasure(
                     dragObject as MeasureField);
            base.OnDragDrop(drgevent);
        }
        
        #endregion // Protected members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SliceFieldsZone"/> class with the specified <see cref="CustomGrid"/> object.
        /// </summary>
        /// <param name="Grid">Grid, which the container belongs to.</param>
        public SliceFieldsZone(CustomGrid Grid)
            : base(Grid)
        {
            // This zone opens its popup when the item itself is clicked, not only its drop-down
            // button.
            dropDownFromItem = true;
        }

        #endregion // Constructors
    }

    /// <summary>
    /// Represents the container of items. It can be axis, filter or measures container. For axis, filter container a list of 
    /// <see cref="AxisField"/>, and for measures container a list of <see cref="MeasureField"/> is defined. 
    /// </summary>
    public class SliceItemsZone : ItemsZone
    {
        // container type
        SliceContainerType containerType;
        // container
        ItemsContainer container;
        // delegate
        delegate void AsynMeasureDelegate(MeasureField measure);
        // index of popup item
        int popupIndex = -1;


        /// <summary>
        /// Initializes a new instance of the <see cref="SliceItemsZone"/> class with the specified <see cref="CustomGrid"/> object.
        /// </summary>
        /// <param name="Grid">Grid, which the container belongs to.</param>
        public SliceItemsZone(CustomGrid Grid)
            : base(Grid)
        {
        }

        // function that returns slice
        private Slice.Slice GetSlice()
        {
            return (ZoneOwner as SliceGrid).Slice;
        }

        // event handler for popup, when user double click on the name of measure
        private void DataProvider_DefaultActionHandler(object sender, NodeEventArgs e)
        {
            MeasureField measure = (sender as SliceMeasureDataProvider).GetMeasure(e.Node);
            // The editor is opened through BeginInvoke so that it starts only after this handler
            // returns and the popup below has closed. Opening it directly would show a modal form
            // while the popup is still up and inside its own event.
            BeginInvoke(new AsynMeasureDelegate(asyncEditMeasure), new object[] { measure });
            popupWindow.Close();
        }

        // event handler for popup, when it is horizontal axis field and user double click on item
        // This function moves data grid to appropriate place - to the cell, which corresponds to this item
        private void DataProvider_NodeDblClickHandler(object sender, NodeEventArgs e)
        {
            int index = (sender as AxisFieldDataProvider).GetNodeIndex(e.Node);
            if (index >= 0 && container is AxisContainer)
            {
                AxisField af = (sender as AxisFieldDataProvider).AxisField;
                int level = (container as AxisContainer).GetLevelOfRegionField(af.Index);
                int lastIndex;
                // Converts a member position inside one field into data-grid indices. The level
                // comes from the field's position in the axis, so the same member index maps to
                // different cells at different nesting depths.
                int start = (container as AxisContainer).GetVisibleIndicesAtDimValueID(level, index, out lastIndex);
                if (start >= 0)
                {
                    if (ContainerType == SliceContainerType.XAxis)
                    {
                        (zoneOwner as SliceGrid).DataZone.FirstVisibleCol = start;
                        (zoneOwner as SliceGrid).DataZone.SelectCols(start, lastIndex);
                    }
                    else
                    {
                        (zoneOwner as SliceGrid).DataZone.FirstVisibleRow = start;
                        (zoneOwner as SliceGrid).DataZone.SelectRows(start, lastIndex);
                    }
                }
            }
        }

        #region Protected members

        /// <summary>
        /// Gets the number of items in the container. 
        /// </summary>
        protected override int ItemCount
        {
            get 
            {
                if (container == null)
                    return 0;
                else
                    return container.Fields.Count;
            }
        }

        /// <summary>
        /// Gets the reference to specified item in the container. Item reference is <see cref="AxisField"/> or <see cref="MeasureField"/>.
        /// </summary>
        /// <param name="Index">An index of the item to get.</param>
        /// <returns>A reference to the item with the specified index.</returns>
        public override object GetItem(int Index)
        {
            // A negative index, such as -1 when no item is under the cursor, gives null rather
            // than a lookup.
            if (container == null || Index < 0)
                return null;
            return container.Fields.GetFieldByIndex(Index);
        }

        /// <summary>
        /// Gets the text of the item.
        /// </summary>
        /// <param name="item">Item reference.</param>
        /// <returns>Item's text.</returns>
        protected override string GetItemText(object item)
        {
            // The measures field caption also shows the measure count, for example "Measures (3)"
            // for three measures.
            if (item is MeasuresField)
                return string.Format("{0} ({1})", (item as MeasuresField).Caption, GetSlice().MeasuresContainer.MeasuresCount);

            if (item is ContainerField)
                return (item as ContainerField).Caption;
            else
                return base.GetItemText (item);
        }

        /// <summary>
        /// Gets the width of the item.
        /// </summary>
        /// <param name="Index">An index of the item in the container.</param>
        /// <returns>Item's width.</returns>
        protected override int GetItemWidth(int Index)
        {
            object item = GetItem(Index);
            if (item is ContainerField)
                return (item as ContainerField).CaptionWidth;
            else
                return 0;
        }

        /// <summary>
        /// Sets the width of the specified item to the new value.
        /// </summary>
        /// <param name="Index">An index of the item in the container.</param>
        /// <param name="NewWidth">New item's width.</param>
        protected override void SetItemWidth(int Index, int NewWidth)
        {
            object item = GetItem(Index);
            if (item is ContainerField)
                (item as ContainerField).CaptionWidth = NewWidth;
            Invalidate();
        }

        /// <summary>
        /// Creates the popup for item.
        /// </summary>
        /// <param name="item">Item reference.</param>
        /// <returns>Popup.</returns>
        protected override PopupWindow CreatePopupWindow(object item)
        {
            AxisField af = item as AxisField;
            // Ordinary axis fields get the member filter popup. The measures field gets the
            // measure list. Anything else has no popup and returns null.
            if (af.SliceField != null)
            {
                AxisFilterPopup popup = new AxisFilterPopup(FindForm());
                popup.Field = af;
                // this one is to move cursor in data grid, when double click on member in the popup
                popup.DataProvider.NodeDblClick += new NodeEventHandler(DataProvider_NodeDblClickHandler);
                if (ZoneOwner.AutoExpandPopups)
                    popup.ExpandAll();
                return popup;
            }
            else if (af.IsMeasuresField)
            {
                MeasurePopup popup = new MeasurePopup(FindForm());
                popup.MeasuresContainer = GetSlice().MeasuresContainer;
                popup.DataProvider.DefaultActionHandler += new NodeEventHandler(DataProvider_DefaultActionHandler);
                if (ZoneOwner.AutoExpandPopups)
                    popup.ExpandAll();
                return popup;
            }
            return null;
        }

        // asynchronous function for editing measures by double click
        private void asyncEditMeasure(MeasureField measure)
        {
            FastReport.Olap.Forms.MeasureEditorForm.Edit(measure, 0);
        }

        /// <summary>
        /// Gets the options for item.
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns>Template options.</returns>
        protected override ItemOptions GetItemOptions(object item)
        {
            ItemOptions result = ItemOptions.None;
            if (item is AxisField)
            {
                if ((Restrictions & ZoneRestrictions.DontShowFunctionButton) == 0)
                    result |= ItemOptions.DropDown;
                AxisField af = item as AxisField;
                if (af.SliceField != null)
                {
                    if (af.SliceField.DeniedUniqueValuesCount > 0)
                        result |= ItemOptions.Filtered;
                }
                else if (af.IsMeasuresField)
                {
                    MeasuresContainer mc = GetSlice().MeasuresContainer;
                    // The measures field is marked as filtered as soon as one measure is hidden.
                    // The loop stops at the first hidden one.
                    for (int i = 0; i < mc.MeasureFields.Count; i++)
                    {
                        if (!mc.MeasureFields.GetMeasureFieldByIndex(i).Visible)
                        {
                            result |= ItemOptions.Filtered;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        // get sort direction for item
        protected override SortDirection GetItemSortDirection(object item)
        {
            return (item as AxisField).SortDirection;
        }

        // get empty text of the container
        protected override string GetEmptyText()
        {
            switch (containerType)
            {
                case SliceContainerType.Filters:
                    return Res.Get("strings,sFiltersRegion");
                case SliceContainerType.XAxis:
                    return Res.Get("strings,sColsRegion");
                case SliceContainerType.YAxis:
                    return Res.Get("strings,sRowsRegion");
                default:
                    return base.GetEmptyText();
            }
        }


        // context menu of the container
        protected override ContextMenuStrip CreateContextMenu()
        {
            // Every handler and PrepareContextMenuFor refers to these entries by position, with
            // "-" separators counted too: 0 sort, 1 totals, 2 alignment, 3 rename, 4 move to
            // filters, 5 separator, 6 custom filter, 7 clear filter, 8 separator, 9 collapse, 10
            // expand, 11 separator, 12 splits, 13 to 15 groups, 16 separator, 17 add measure, 18
            // and 19 top N, 20 properties. Inserting or reordering an entry shifts every index
            // after it.
            string[] items = new string[]{
                "Strings,sSort", "Strings,sTotals",
                "Strings,sAlignment", "Strings,sRename", "Strings,sMoveToPage", "-", 
                "Strings,sCustomFilter", "Strings,sClearFilter", "-",
                "Strings,sCollapse", "Strings,sExpand", "-",
                "Strings,sSplits", "Strings,sCreateNewGroup", "Strings,sCreateOtherGroup", "Strings,sCreateCustomGroup", "-",
                "Strings,sAddNewMeasure", "Strings,sShowTopN", "Strings,sClearTopN", "Strings,sProperties" };
            string[] sortDirection = new string[]{ "Strings,sAscending", "Strings,sDescending" };
            string[] totals = new string[] { "Strings,sBefore", "Strings,sAfter", "Strings,sHide", "Strings,sFromMeasure", "-" };
            string[] alignment = new string[]{ "Strings,sLeftJustify", "Strings,sRightJustify", "Strings,sCenter"};
            // These are image indices inside the "grid" image list and are matched by position to
            // the alignment captions. Their order is not the same as the caption order.
            int[] alignmentIndex = new int[] { 14, 16, 15 };
            // The entry at position i stands for the DateTimePart flag 1 << i, so this order must
            // match the bit order of DateTimePart. For example, the third entry (i = 2) is flag 4.
            string[] strSplit = new string[]{ "Strings,sDate", "Strings,sTime",
                "Strings,sYear", "Strings,sQuarter", "Strings,sYearMonth", "Strings,sMonth", "Strings,sWeekNumber", "Strings,sDayOfWeek",
                "Strings,sDay", "Strings,sDayOfYear", "Strings,sHour", "Strings,sMinute", "Strings,sSecond", "Strings,sMillisecond",
                "Strings,sHalfYear"};

            ContextMenuStrip menu = base.CreateContextMenu();
            menu.ImageList = Res.GetImages("grid");

            string str;
            
            // menu items
            for (int i = 0; i < items.Length; i++)
            {
                str = items[i];
                if (str == "-")
                    menu.Items.Add (str);
                else
                    menu.Items.Add (Res.Get(str), null, 
                        new System.EventHandler(ContextItemClick));
            }
            // sort direction
            for (int i = 0; i < sortDirection.Length; i++)
            {
                (menu.Items[0] as ToolStripMenuItem).
                    DropDownItems.Add(Res.Get(sortDirection[i]), null, 
                    new System.EventHandler(SortItemClick));
            }
            // total's position
            for (int i = 0; i < totals.Length; i++)
            {
                str = totals[i];
                if (str == "-")
                    (menu.Items[1] as ToolStripMenuItem).DropDownItems.Add(str);
                else
                    (menu.Items[1] as ToolStripMenuItem).DropDownItems.
                        Add(Res.Get(str), null, new System.EventHandler(TotalItemClick));
            }
            // The loop starts at 1, so element 0 of aggregateStr gets no menu entry. The four
            // fixed entries plus the separator take indices 0 to 4, which is where the offset of 4
            // in TotalItemClick comes from.
            for (int i = 1; i < Constants.aggregateStr.Length; i++)
            {
                (menu.Items[1] as ToolStripMenuItem).DropDownItems.
                    Add(Res.Get(Constants.aggregateStr[i]), null, 
                    new System.EventHandler(TotalItemClick));
            }

            // alignment
            for (int i = 0; i < alignment.Length; i++)
            {
                (menu.Items[2] as ToolStripMenuItem).DropDownItems.
                    Add(Res.Get(alignment[i]), null,new System.EventHandler(AlignmentItemClick)).
                    Image = menu.ImageList.Images[alignmentIndex[i]];
            }
            
            // split
            for (uint i = 0; i < strSplit.LongLength; i++)
            {
                (menu.Items[12] as ToolStripMenuItem).DropDownItems.
                    Add(Res.Get(strSplit[i]), null, 
                    new System.EventHandler(SplitItemClick));
            }

            return menu;
        }

        // shows the context menu
        protected override void PrepareContextMenuFor(ContextMenuStrip menu, int index)
        {
            // Saved here because the click handlers receive only the menu item. They look up the
            // field again by this index.
            popupIndex = index;
            AxisField item = GetItem(index) as AxisField;
            menu.Items[0].Visible = item != null && containerType != SliceContainerType.Filters && !item.IsMeasuresField;
            menu.Items[1].Visible = item != null && containerType != SliceContainerType.Filters && !item.IsMeasuresField;
            menu.Items[2].Visible = item != null; // alignment
            menu.Items[3].Visible = item != null; // rename caption
            menu.Items[4].Visible = item != null && (Restrictions & ZoneRestrictions.DontDropItems) == 0 && containerType != SliceContainerType.Filters;
            menu.Items[6].Visible = item != null && !item.IsMeasuresField; // add a filter
            menu.Items[7].Visible = item != null; // clear a filter
            menu.Items[5].Visible = item != null && !item.IsMeasuresField; // separator for filters
            // expand, collapse
            menu.Items[9].Visible = item != null && !(containerType == SliceContainerType.Filters);
            menu.Items[10].Visible = item != null && !(containerType == SliceContainerType.Filters);
            menu.Items[8].Visible = item != null && !(containerType == SliceContainerType.Filters); // separator
            // splits
            menu.Items[12].Visible = item != null;
            menu.Items[13].Visible = item != null && !item.IsMeasuresField; // new group
            // For a non-measures field this reads SliceField, which is null for the measures
            // field. The IsMeasuresField test placed before it makes the && stop first, so the
            // order of these conditions matters.
            menu.Items[14].Visible = item != null && !item.IsMeasuresField && (!item.SliceField.HasGroups || !item.SliceField.GroupsManager.ExistsOtherGroup); // other group
            menu.Items[15].Visible = item != null && !item.IsMeasuresField; // create custom group
            menu.Items[11].Visible = item != null; // separator
            // measures
            menu.Items[17].Visible = item != null && (Restrictions & ZoneRestrictions.DontDropItems) == 0 && item.IsMeasuresField; // add a measure
            menu.Items[18].Visible = item != null && containerType != SliceContainerType.Filters && !item.IsMeasuresField; // add top n
            // Clear top N is shown either when top N works as a slice-wide filter or when this
            // field's own processor is active. That matches the two branches of case 19 in
            // ContextItemClick.
            menu.Items[19].Visible = item != null && containerType != SliceContainerType.Filters && !item.IsMeasuresField && (GetSlice().TopNs.AsFilter || item.TopNProcessor.Active); // clear top n
            menu.Items[20].Visible = item != null && !item.IsMeasuresField; // properties
            menu.Items[16].Visible = item != null; // separator

            // All split entries start hidden. They are shown again further down only for a
            // non-measures field whose slice field allows date splits, so a measures field or an
            // empty spot never shows them.
            for (int i = 0; i < (menu.Items[12] as ToolStripMenuItem).DropDownItems.Count; i++)
            {
                ((menu.Items[12] as ToolStripMenuItem).DropDownItems[i] as ToolStripMenuItem).Visible = false;
            }

            (menu.Items[12] as ToolStripMenuItem).Visible = false;
            
            // clear checked flags
            for (int i = 0; i < menu.Items.Count; i++)
            {
                ToolStripItem strip = menu.Items[i];
                if (strip is ToolStripSeparator)
                    continue;
                for (int j = 0; j < (strip as ToolStripMenuItem).DropDownItems.Count; j++)
                {
                    ToolStripItem subStrip = (menu.Items[i] as ToolStripMenuItem).DropDownItems[j];
                    if (subStrip is ToolStripSeparator)
                        continue;
                    (subStrip as ToolStripMenuItem).Checked = false;
                }
            }
            
            if (item != null)
            {
                ((menu.Items[2] as ToolStripMenuItem).DropDownItems[Convert.ToInt32(item.Alignment)] as ToolStripMenuItem).Checked = true;

                if (!item.IsMeasuresField)
                {
                    switch (item.SortDirection)
                    {
                        case SortDirection.Ascending:
                            ((menu.Items[0] as ToolStripMenuItem).DropDownItems[0] as ToolStripMenuItem).Checked = true;
                            break;
                        case SortDirection.Descending:
                            ((menu.Items[0] as ToolStripMenuItem).DropDownItems[1] as ToolStripMenuItem).Checked = true;
                            break;
                    }

                    ((menu.Items[1] as ToolStripMenuItem).DropDownItems[Convert.ToInt32(item.TotalPosition)] as ToolStripMenuItem).Checked = true;
                    ((menu.Items[1] as ToolStripMenuItem).DropDownItems[3] as ToolStripMenuItem).Checked = item.UseTotalPositionFromMeasure;
                    for (int i = 0; i < item.AdditionalTotalFunctions.Count; i++)
                    {
                        ((menu.Items[1] as ToolStripMenuItem).DropDownItems[4 + Convert.ToInt32(item.AdditionalTotalFunctions[i])] as ToolStripMenuItem).Checked = true;
                    }
                    menu.Items[12].Visible = item.SliceField.CanUseDateTimeSplit;
                    for (int i = 0; i < (menu.Items[12] as ToolStripMenuItem).DropDownItems.Count; i++)
                    {
                        ((menu.Items[12] as ToolStripMenuItem).DropDownItems[i] as ToolStripMenuItem).Visible = item.SliceField.CanCreateDateTimeSplit((DateTimePart)(1 << i));
                        ((menu.Items[12] as ToolStripMenuItem).DropDownItems[i] as ToolStripMenuItem).Checked = item.SliceField.HaveDateTimeSplit((DateTimePart)(1 << i));
                    }
                }
            }
        }

        // helper function to create a new custom group
        void CreateCustomGroup(AxisField field)
        {
            Ranges ranges = new Ranges();
            if (field.SliceField.DataType == DataType.String)
                ranges.DefaultCompareObject = RangeCompareObject.Text;
            else if (field.SliceField.DataType == DataType.DateTime)
                ranges.DefaultCompareObject = RangeCompareObject.Date;
            else
                ranges.DefaultCompareObject = RangeCompareObject.Value;
            // Starts the editor with one empty range whose compare kind follows the field's data
            // type: text for strings, date for DateTime, and a plain value for anything else.
            ranges.Add();
            if (FastReport.Olap.Forms.RangeEditorForm.Edit(ranges))
            {
                int i = 1;
                // Looks for the first unused numbered name, so repeated custom groups get "Custom
                // group 1", "Custom group 2" and so on, with no duplicates. The range editor must
                // return true first; if it is cancelled, no group is created.
                while (field.SliceField.GroupsManager.GetGroupByName("Custom group " + i.ToString()) != null)
                    i++;
                field.SliceField.GroupsManager.CreateGroupByRange("Custom group " + i.ToString(), ranges);
            }
        }
        
        // handler of context menu's first level an item
        private void ContextItemClick(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                // The position among the top-level items, separators included, picks the action.
                // The case numbers must stay in step with the items layout.
                int index = (item.Owner as ContextMenuStrip).Items.IndexOf(item);
                AxisField field = GetItem(popupIndex) as AxisField;
                switch (index)
                {
                    case 3: // rename field
                        string caption = field.Caption;
                        if (Prompt.InputBox(Res.Get("Strings,sFieldLabelChangeCaption"), Res.Get("Strings,sFieldLabelChangePropmpt"), ref caption) == DialogResult.OK)
                            field.Caption = caption;
                        break;
                    case 4: // move to filters
                        GetSlice().FiltersContainer.AddAxisField(field);
                        break;
                    case 6: // add filter for the field
                        Ranges ranges = new Ranges();
                        if (field.SliceField.DataType == DataType.String)
                            ranges.DefaultCompareObject = RangeCompareObject.Text;
                        else if (field.SliceField.DataType == DataType.DateTime)
                            ranges.DefaultCompareObject = RangeCompareObject.Date;
                        else
                            ranges.DefaultCompareObject = RangeCompareObject.Value;
                        ranges.Add();
                        if (FastReport.Olap.Forms.RangeEditorForm.Edit(ranges))
                        {
                            field.SliceField.SetRangeFilter(ranges);
                        }
                        break;
                    case 7: // clear filter
                        // The measures field has no SliceField. Clearing its filter makes every
                        // measure visible, which undoes the Filtered mark that GetItemOptions
                        // sets.
                        if (field.IsMeasuresField)
                            GetSlice().MeasuresContainer.SetAllVisible();
                        else
                            field.SliceField.SetAllAllowed();
                        break;
                    case 9: // collapse
                        (field.ItemsContainer as AxisContainer).SetExpandedLevel(field.Index, false);
                        break;
                    case 10: // expand
                        (field.ItemsContainer as AxisContainer).SetExpandedLevel(field.Index, true);
                        break;
                    case 13: // new group button
                        string name = Res.Get("Strings,sNewGroup");
                        if (Prompt.InputBox(
                          Res.Get("Strings,sCreateANewGroup"),
                          Res.Get("Strings,sEnterANewGroupName"), ref name) == DialogResult.OK)
                            field.SliceField.GroupsManager.CreateGroup(name);
                        break;
                    case 14: // other group button
                        string otherName = Res.Get("Strings,sOther");
                        if (Prompt.InputBox(
                          Res.Get("Strings,sCreateOtherGroup"),
                          Res.Get("Strings,sEnterOtherGroupCaption"), ref otherName) == DialogResult.OK)
                            field.SliceField.GroupsManager.CreateOtherGroup(otherName);
                        break;
                    case 15: // create custom group
                        CreateCustomGroup(field);
                        break;
                    case 17: // add measure
                        MeasureField measure = new MeasureField(GetSlice());
                        if (FastReport.Olap.Forms.MeasureEditorForm.Edit(measure, 0))
                            GetSlice().MeasuresContainer.AddMeasure(measure);
                        break;
                    case 18: // show top n for the field 
                        FastReport.Olap.Forms.TopNForm topNForm = new FastReport.Olap.Forms.TopNForm();
                        if (topNForm.Execute(field.ItemsContainer as AxisContainer, field))
                            GetSlice().TopNs.SetTopN(topNForm.Dimension, topNForm.Measure, topNForm.TopType, topNForm.TopCount, topNForm.CreateOthers);
                        break;
                    case 19: // clear top n
                        Slice.Slice slice = GetSlice();
                        // When top N is applied as a filter it belongs to the whole slice and is
                        // cleared there. Otherwise only this field's processor is switched off.
                        if (slice.TopNs.AsFilter)
                            slice.TopNs.ClearTopN();
                        else
                            field.TopNProcessor.Active = false;
                        break;
                    case 20: // properties
                        FastReport.Olap.Forms.DimensionEditorForm.Edit(field, 0);
                        break;
                }
            }
        }

        // handler of context menu's second level an item being sorted
        private void SortItemClick(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                int index = (item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item);
                AxisField field = GetItem(popupIndex) as AxisField;
                switch (index)
                {
                    case 0: // ascending
                        field.SortDirection = SortDirection.Ascending;
                        break;
                    case 1: // descending
                        field.SortDirection = SortDirection.Descending;
                        break;
                }
            }
        }

        // handler of context menu's second level an item being totaled
        private void TotalItemClick(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                int index = (item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item);
                AxisField field = GetItem(popupIndex) as AxisField;
                switch (index)
                {
                    case 0: // before
                        field.TotalPosition = TotalPosition.Before;
                        break;
                    case 1: // after
                        field.TotalPosition = TotalPosition.After;
                        break;
                    case 2: // hide
                        field.TotalPosition = TotalPosition.Hide;
                        break;
                    case 3: // use total from measure
                        field.UseTotalPositionFromMeasure = !field.UseTotalPositionFromMeasure;
                        break;
                    default: // additional total aggregates
                        // Entries from index 4 onward were added in CreateContextMenu from
                        // Constants.aggregateStr, starting at element 1. That means menu index 4 +
                        // k is aggregate k, so index 5 gives (AggregateFunction)1. The same offset
                        // of 4 is used in PrepareContextMenuFor to set the check marks.
                        AggregateFunction af = (AggregateFunction)(index - 4);
                        if (field.AdditionalTotalFunctions.IndexOf(af) == -1)
                            field.AdditionalTotalFunctions.Add(af);
                        else
                            field.AdditionalTotalFunctions.Remove(af);
                        break;
                }
            }
        }

        // handler of context menu's second level an item being aligned
        private void AlignmentItemClick(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                int index = (item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item);
                (GetItem(popupIndex) as AxisField).Alignment = (Alignment)index;
            }
        }

        // handler of context menu's second level an item being split
        private void SplitItemClick(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                int index = (item.OwnerItem as ToolStripMenuItem).DropDownItems.IndexOf(item);
                AxisField field = GetItem(popupIndex) as AxisField;
                // The same position-to-flag mapping as in PrepareContextMenuFor. Clicking an entry
                // toggles that split: an existing split is removed, otherwise one is added.
                if (field.SliceField.HaveDateTimeSplit((DateTimePart)(1 << index)))
                {
                    field.SliceField.RemoveDateTimeSplit((DateTimePart)(1 << index));
                }
                else
                {
                    field.SliceField.AddDateTimeSplit((DateTimePart)(1 << index));
                }
            }
        }

        
        /// <summary>
        /// Determines whether the container accepts drop.
        /// </summary>
        /// <param name="dragItem">Item being dragged.</param>
        /// <returns><b>True</b> if the container can accept this item (field); otherwise, <b>False</b>.</returns>
        protected override bool AcceptDrag(object dragItem)
        {
            // A virtual field (the count of records) has no values to lay out; it only becomes a measure.
            if ((Restrictions & ZoneRestrictions.DontDropItems) != 0 || dragItem is VirtualField) return false;
            if (dragItem is SliceField || dragItem is AxisField ||
              (dragItem is MeasureField && (dragItem as MeasureField).BaseSliceField != null))
            {
                // Sub-group axis fields cannot be moved on their own, so they are refused here
                // even though other axis fields are accepted.
                if (dragItem is AxisField && (dragItem as AxisField).IsSubGroup) 
                    return false;
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sorting axis fields by double left click event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Double-clicking an item switches its sort between ascending and descending. An
            // unsorted field becomes descending, because any value other than Ascending turns into
            // Ascending only after that.
            if (LastPointInfo.Type == PointType.Item && LastPointInfo.Index != -1)
            {
                object item = GetItem(LastPointInfo.Index);
                (item as AxisField).SortDirection = (item as AxisField).SortDirection == SortDirection.Ascending ?
                  SortDirection.Descending : SortDirection.Ascending;
            }
        }

        /// <summary>
        /// Inserts this slice field to appropriate place.
        /// </summary>
        /// <param name="drgevent">Drag event being processed.</param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            System.Drawing.Point point = PointToClient(new Point(drgevent.X, drgevent.Y));
            LastPointInfo = GetPointInfo((point));

            object dragObject = GetDragObject(drgevent);
            int itemIndex;
            DragPosition dragPosition = GetDragIndexAt(point, out itemIndex);
            // A drop on the right half of an item inserts after it. Bumping the index turns the
            // target into the position of the new field.
            if (dragPosition == SliceItemsZone.DragPosition.After)
            {
                itemIndex++;
            }
            if (dragObject is SliceField)
            {
                container.InsertSliceFieldToPosition((SliceField)dragObject, itemIndex);
            }
            else if (dragObject is AxisField)
            {
                container.InsertAxisField((AxisField)dragObject, itemIndex);
            }
            else if (dragObject is MeasureField && (dragObject as MeasureField).BaseSliceField != null)
            {
                container.InsertSliceFieldToPosition((dragObject as MeasureField).BaseSliceField, itemIndex);
            }
            base.OnDragDrop(drgevent);
        }
        
        // setting a container - filter, column or row
        private void SetContainer()
        {
            Slice.Slice slice = GetSlice();
            if (slice != null)
                switch (containerType)
                {
                    case SliceContainerType.Filters:
                        container = slice.FiltersContainer;
                        break;
                    case SliceContainerType.XAxis:
                        container = slice.XAxisContainer;
                        break;
                    case SliceContainerType.YAxis:
                        container = slice.YAxisContainer;
                        break;
                    default:
                        container = null;
                        break;
                }
            else 
                container = null;
        }

        /// <summary>
        /// Gets a value determines whether items can be dragged from this container.
        /// </summary>
        protected override bool AllowDrag
        {
            get
            {
                if ((Restrictions & ZoneRestrictions.DontMoveItems) == 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Updates the content of the container and redraws it.
        /// </summary>
        public override void FullUpdate()
        {
            // Fetches the container again first, because the slice may have been replaced since
            // the last update.
            SetContainer();
            base.FullUpdate();
        }

        #endregion // Protected members
        
        #region Public Properties

        /// <summary>
        /// Gets or sets the type of container - filter, column or row.
        /// </summary>
        public SliceContainerType ContainerType
        {
            get { return containerType; }
            set
            {
                // Setting the same type again does nothing. A new type looks up the matching
                // container straight away. If there is no slice, or the type is not one of the
                // three handled, the container is null and the zone shows no items.
                if (containerType != value)
                {
                    containerType = value;
                    SetContainer();
                }
            }
        }
        #endregion // Public Properties
    }
}
