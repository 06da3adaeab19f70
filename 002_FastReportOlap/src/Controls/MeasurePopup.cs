/*
 * Popup listing the measures of a MeasuresContainer through a SliceMeasureDataProvider. Move Up
 * and Move Down in the footer pass the focused node's visible position to
 * MeasuresContainer.MoveMeasure and refresh the nodes when it returns true. A context menu offers
 * Alignment and Display As submenus, a separator, Delete and Properties. PrepareContextMenuFor
 * records the node in popupNode and sets check marks from that measure, and the click handlers
 * then act on popupNode. Submenu positions double as enum values, so menu order and enum order
 * must match.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FastReport.Olap.Styling;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;


namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Представляет всплывающее окно фильтра показателей.
    /// </summary>
    public class MeasurePopup : CustomFilterPopup
    {
        /// <summary>
        /// Node the context menu was last prepared for; every menu handler reads it, since they
        /// fire after the menu has opened.
        /// </summary>
        private object popupNode;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="MeasurePopup"/>.
        /// </summary>
        /// <param name="ownerForm">Родительская форма.</param>
        public MeasurePopup(Form ownerForm) : base(ownerForm)
        {
        }

        #region Privates

        /// <summary>
        /// Footer order is Select All, Clear All, Inverse, Move Up, Move Down, OK, Cancel; only OK
        /// and Cancel pass true.
        /// </summary>
        private void UpdateButtons()
        {
            ClearFooter();
            AddFooterButton(Res.GetImage("popup", 0), false, Res.Get("Strings,sSelectAll"), new EventHandler(SelectAll_Click));
            AddFooterButton(Res.GetImage("popup", 1), false, Res.Get("Strings,sClearAll"), new EventHandler(ClearAll_Click));
            AddFooterButton(Res.GetImage("popup", 2), false, Res.Get("Strings,sInverse"), new EventHandler(InverseAll_Click));

            AddFooterButton(Res.GetImage("popup", 5), false, Res.Get("Strings,sMoveUp"), new EventHandler(MoveUp_Click));
            AddFooterButton(Res.GetImage("popup", 6), false, Res.Get("Strings,sMoveDown"), new EventHandler(MoveDown_Click));

            AddFooterButton(Res.GetImage("popup", 3), true, Res.Get("Strings,sOkBtn"), new EventHandler(Ok_Click));
            AddFooterButton(Res.GetImage("popup", 4), true, Res.Get("Strings,sCancelBtn"), new EventHandler(Cancel_Click));
        }

        private void MoveUp_Click(object sender, EventArgs e)
        {
            object node = this.content.FocusedNode;
            // The visible position is used directly as the measure's position in the container.
            // Example: a focused node at row 2 is moved to 1.
            int index = DataProvider.GetVisibleIndex(node);
            // Nodes are refreshed only when MoveMeasure returns true.
            if (MeasuresContainer.MoveMeasure(index, index - 1))
                content.UpdateNodes();
        }

        private void MoveDown_Click(object sender, EventArgs e)
        {
            object node = this.content.FocusedNode;
            int index = DataProvider.GetVisibleIndex(node);
            // Same as Move Up, with the target one row lower.
            if (MeasuresContainer.MoveMeasure(index, index + 1))
                content.UpdateNodes();
        }

        protected override ContextMenuStrip CreateContextMenu()
        {
            // This top-level order fixes the indices used later: 0 Alignment, 1 Display As, 2
            // separator, 3 Delete, 4 Properties.
            string[] titles = new string[] { "Strings,sAlignment", "Strings,sDisplayAs", "-", "Strings,sDeleteMeasure", "Strings,sProperties" };
            // Menu positions 0, 1 and 2 of these entries are cast to Alignment.
            string[] aligments = new string[] { "Strings,sLeftJustify", "Strings,sRightJustify", "Strings,sCenter" };
            int[] aligment_images = new int[] { 14, 16, 15 };
            // Image indices into the grid image list, paired by position with the entries of
            // displays.
            int[] display_images = new int[] { 17, 18, 19, 18, 19, 20, 21, 22 };
            // Position i here must match the i-th value returned by Enum.GetValues for
            // DisplayValueAs.
            string[] displays = new string[] { "Strings,sOriginalValue", "Strings,sRowPercentTotal", "Strings,sColPercentTotal", "Strings,sRowPercentGroup", "Strings,sColPercentGroup", "Strings,sGrandTotalPercent",
        "Strings,sRowRank", "Strings,sColRank" };
            ContextMenuStrip menu = base.CreateContextMenu();
            menu.ImageList = Res.GetImages("grid");
            foreach (string title in titles)
            {
                // Adding "-" creates a separator; every other title gets the shared
                // ContextItemClick handler.
                if (title == "-")
                    menu.Items.Add(title);
                else
                    menu.Items.Add(Res.Get(title), null, new EventHandler(ContextItemClick));
            }
            for (int i = 0; i < aligments.Length; i++)
            {
                // Submenus are filled by position, which relies on Alignment and Display As being
                // Items[0] and Items[1].
                ToolStripItem item = ((ToolStripMenuItem)menu.Items[0]).DropDownItems.Add(Res.Get(aligments[i]), null, new EventHandler(AlignmentItemClick));
                item.Image = menu.ImageList.Images[aligment_images[i]];
            }
            for (int i = 0; i < displays.Length; i++)
            {
                ToolStripItem item = ((ToolStripMenuItem)menu.Items[1]).DropDownItems.Add(Res.Get(displays[i]), null, new EventHandler(DisplayAsItemClick));
                item.Image = menu.ImageList.Images[display_images[i]];
            }
            return menu;
        }

        protected override void PrepareContextMenuFor(ContextMenuStrip menu, object Node)
        {
            // Stored first so the click handlers act on this node.
            popupNode = Node;
            MeasureField measure = GetMeasure(popupNode);
            foreach (ToolStripItem item in menu.Items)
            {
                // With no measure for the node, every top-level item is hidden.
                item.Visible = measure != null;
                if (!(item is ToolStripSeparator))
                    for (int i = 0; i < ((ToolStripMenuItem)item).DropDownItems.Count; i++)
                    {
                        // All submenu checks are cleared first, so the marks set below reflect
                        // only this measure.
                        ToolStripItem drop_item = ((ToolStripMenuItem)menu.Items[menu.Items.IndexOf(item)]).DropDownItems[i];
                        if (!(drop_item is ToolStripSeparator))
                            ((ToolStripMenuItem)drop_item).Checked = false;
                    }
            }
            // The alignment entry at the enum's integer value gets the check mark.
            if (measure != null)
            {
                ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[0]).DropDownItems[Convert.ToInt32(measure.Alignment)]).Checked = true;
                // Display As is treated as a flag set: each entry is checked when its value shares
                // a bit with the measure's value, so a value with two flags set checks two
                // entries.
                DisplayValueAs[] items = (DisplayValueAs[])Enum.GetValues(typeof(DisplayValueAs));
                for (int i = 0; i < items.Length; i++)
                    ((ToolStripMenuItem)((ToolStripMenuItem)menu.Items[1]).DropDownItems[i]).Checked = (items[i] & measure.DisplayValueAs) != 0;
            }
        }

        private MeasureField GetMeasure(object Node)
        {
            // Null when there is no provider or no node, which PrepareContextMenuFor uses to hide
            // the menu.
            if (DataProvider != null && Node != null)
                return ((SliceMeasureDataProvider)DataProvider).GetMeasure(Node);
            return null;
        }

        private void ContextItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                ContextMenuStrip menu = item.Owner as ContextMenuStrip;
                // Only Delete (3) and Properties (4) act here; positions 0 and 1 open submenus.
                switch (menu.Items.IndexOf(item))
                {
                    case 3:
                        // Deletes by the measure's Index, then refreshes the nodes.
                        MeasuresContainer.DeleteMeasure(GetMeasure(popupNode).Index);
                        this.content.UpdateNodes();
                        break;
                    case 4:
                        // Properties runs the provider's default action for the node.
                        DataProvider.PerformDefaultNodeAction(popupNode);
                        break;
                }
            }
        }

        private void AlignmentItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The position in the Alignment submenu becomes the Alignment value: 0 left, 1
                // right, 2 center, in menu order.
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                GetMeasure(popupNode).Alignment = (Alignment)index;
            }
        }

        private void DisplayAsItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                int index = ((ToolStripMenuItem)item.OwnerItem).DropDownItems.IndexOf(item);
                // Uses the same positional mapping through Enum.GetValues as
                // PrepareContextMenuFor.
                DisplayValueAs display = ((DisplayValueAs[])Enum.GetValues(typeof(DisplayValueAs)))[index];
                MeasureField measure = GetMeasure(popupNode);
                // Checked still holds the mark set when the menu opened. An unchecked entry
                // therefore adds its flag and a checked one removes it, leaving other flags
                // untouched.
                if (!item.Checked)
                    measure.DisplayValueAs |= display;
                else
                    measure.DisplayValueAs &= ~display;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Получает или задает контейнер показателей.
        /// </summary>
        public MeasuresContainer MeasuresContainer
        {
            get
            {
                if (DataProvider != null)
                    return ((SliceMeasureDataProvider)DataProvider).Container;
                return null;
            }
            set
            {
                // A new provider is built on every assignment; the footer and constraints are
                // updated after it.
                DataProvider = new SliceMeasureDataProvider(value);
                UpdateButtons();
                UpdateConstraints();
            }
        }
        #endregion
    }
}
