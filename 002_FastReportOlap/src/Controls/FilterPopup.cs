/*
 * Filter popup for a SliceField. Assigning Field reuses or creates a SliceFieldDataProvider,
 * restores the popup width stored on the field, builds the footer and updates constraints. The
 * Show Available flag is kept on the field and applied by asking the provider to rebuild its tree.
 * On close, the current width is written back to the field so the next filter popup for it opens
 * at the same size. Bulk-check, OK and Cancel buttons use the handlers inherited from
 * CustomFilterPopup.
 */
using System;
using FastReport.Olap.Styling;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Представляет всплывающее окно фильтра.
    /// </summary>
    public class FilterPopup : CustomFilterPopup
    {
        /// <summary>
        /// Reference to the Show Available footer button, refreshed on each footer rebuild, so the
        /// toggle can update its checked look.
        /// </summary>
        private System.ComponentModel.Component showAvailableBtn;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="FilterPopup"/>.
        /// </summary>
        /// <param name="ownerForm">Родительская форма.</param>
        public FilterPopup(System.Windows.Forms.Form ownerForm) : base(ownerForm)
        {
        }

        #region Privates

        private void ShowAvailable_Click(object sender, EventArgs e)
        {
            // Toggling persists on the field; then the button look and the provider's tree are
            // refreshed before repainting.
            Field.PopupShowAvailable = !Field.PopupShowAvailable;
            UIStyleUtils.SetStatusChecked(showAvailableBtn, Field.PopupShowAvailable);
            ((SliceFieldDataProvider)DataProvider).UpdateTree();
            this.Invalidate();
        }

        /// <summary>
        /// Called only after the provider holds the field, since the toggle state is read from
        /// Field.
        /// </summary>
        private void UpdateButtons()
        {
            ClearFooter();
            AddFooterButton(Res.GetImage("popup", 0), false, Res.Get("Strings,sSelectAll"), new EventHandler(SelectAll_Click));
            AddFooterButton(Res.GetImage("popup", 1), false, Res.Get("Strings,sClearAll"), new EventHandler(ClearAll_Click));
            AddFooterButton(Res.GetImage("popup", 2), false, Res.Get("Strings,sInverse"), new EventHandler(InverseAll_Click));
            showAvailableBtn = AddFooterButton(Res.GetImage("popup", 7), false, Res.Get("Strings,sShowAvailable"), new EventHandler(ShowAvailable_Click));
            UIStyleUtils.SetStatusChecked(showAvailableBtn, Field.PopupShowAvailable);
            AddFooterButton(Res.GetImage("popup", 3), true, Res.Get("Strings,sOkBtn"), new EventHandler(Ok_Click));
            AddFooterButton(Res.GetImage("popup", 4), true, Res.Get("Strings,sCancelBtn"), new EventHandler(Cancel_Click));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Получает или задает фильтр поля куба.
        /// </summary>
        public SliceField Field
        {
            get {
                // Null while no provider exists, which CloseUp relies on.
                if (DataProvider != null)
                    return ((SliceFieldDataProvider)DataProvider).Field;
                return null;
            }
            set
            {
                // The first assignment creates the provider; later ones retarget it.
                if (DataProvider != null)
                    ((SliceFieldDataProvider)DataProvider).Field = value;
                else
                    DataProvider = new SliceFieldDataProvider(value, false);
                // Reads the new field back through the provider; a null value fails here.
                Width = Field.PopupWidth;
                UpdateButtons();
                UpdateConstraints();
            }
        }

        public override void CloseUp(bool Cancel)
        {
            // Width is stored only after the base close, and only when a field is set.
            base.CloseUp(Cancel);
            if (Field != null)
                Field.PopupWidth = Width;
        }

        #endregion
    }
}
