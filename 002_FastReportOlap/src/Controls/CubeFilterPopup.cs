/*
 * Popup for a UniqueValuesFieldFilter. Assigning Filter wraps it in a new
 * UniqueValuesFieldFilterDataProvider, rebuilds the footer and updates constraints. The Show
 * Available toggle is stored on the filter and applied by replacing the provider with a new one
 * built from the same filter. The footer ends with OK only, so the popup closes through
 * CloseUp(false) from the shared handler. Unlike the field popups, no width is saved or restored.
 */
using System;
using System.Windows.Forms;
using FastReport.Olap.Styling;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;


namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Представляет всплывающее окно фильтра куба.
    /// </summary>
    public class CubeFilterPopup : CustomFilterPopup
    {
        /// <summary>
        /// Kept so the toggle handler can update the button's checked look; it is replaced on every
        /// footer rebuild.
        /// </summary>
        private System.ComponentModel.Component showAvailableBtn;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CubeFilterPopup"/>.
        /// </summary>
        /// <param name="ownerForm">Родительская форма.</param>
        public CubeFilterPopup(Form ownerForm) : base(ownerForm)
        {
        }

        #region Public Properties

        /// <summary>
        /// Фильтр куба.
        /// </summary>
        public UniqueValuesFieldFilter Filter
        {
            get
            {
                // Null until a filter has been assigned.
                if (DataProvider != null)
                    return ((UniqueValuesFieldFilterDataProvider)DataProvider).Filter;
                return null;
            }
            set 
            {
                // A new provider is built each time. UpdateButtons then reads Filter, so value
                // must not be null.
                DataProvider = new UniqueValuesFieldFilterDataProvider(value);
                UpdateButtons();
                UpdateConstraints();
            }
        }

        #endregion

        #region Privates

        private void ShowAvailable_Click(object sender, EventArgs e)
        {
            // The flag lives on the filter; after flipping it, the button look is synced.
            Filter.PopupShowAvailable = !Filter.PopupShowAvailable;
            UIStyleUtils.SetStatusChecked(showAvailableBtn, Filter.PopupShowAvailable);
            // Replaces the provider with one built from the same filter, which now carries the new
            // flag value, then repaints.
            DataProvider = new UniqueValuesFieldFilterDataProvider(Filter);
            this.Invalidate();
        }

        /// <summary>
        /// Footer order is Select All, Clear All, Inverse, Show Available, OK; there is no Cancel
        /// button here.
        /// </summary>
        private void UpdateButtons()
        {
            ClearFooter();
            AddFooterButton(Res.GetImage("popup", 0), false, Res.Get("Strings,sSelectAll"), new EventHandler(SelectAll_Click));
            AddFooterButton(Res.GetImage("popup", 1), false, Res.Get("Strings,sClearAll"), new EventHandler(ClearAll_Click));
            AddFooterButton(Res.GetImage("popup", 2), false, Res.Get("Strings,sInverse"), new EventHandler(InverseAll_Click));
            showAvailableBtn = AddFooterButton(Res.GetImage("popup", 7), false, Res.Get("Strings,sShowAvailable"), new EventHandler(ShowAvailable_Click));
            UIStyleUtils.SetStatusChecked(showAvailableBtn, Filter.PopupShowAvailable);
            AddFooterButton(Res.GetImage("popup", 3), true, Res.Get("Strings,sOkBtn"), new EventHandler(Ok_Click));
        }
        #endregion

    }
}
