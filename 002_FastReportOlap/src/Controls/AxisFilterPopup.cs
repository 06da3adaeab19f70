/*
 * Drop-down filter for an axis field. Assigning Field wraps it in an AxisFieldDataProvider, sizes
 * the window from the width stored on the field's SliceField, builds the footer and updates
 * constraints. Footer buttons use the shared select, clear, inverse, OK and cancel handlers of
 * CustomFilterPopup, plus a Show Available toggle kept on the SliceField. On close, the current
 * width is written back so the next popup for the field opens at the same size. Field must be
 * assigned before use, since the footer and the toggle read it.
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
    /// Представляет всплывающее окно фильтра оси.
    /// </summary>
    public class AxisFilterPopup : CustomFilterPopup
    {
        /// <summary>
        /// Show Available button returned by AddFooterButton, kept so its checked look can follow
        /// the flag; each UpdateButtons call replaces it.
        /// </summary>
        private System.ComponentModel.Component showAvailableBtn;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="AxisFilterPopup"/>.
        /// </summary>
        /// <param name="ownerForm">Родительская форма.</param>
        public AxisFilterPopup(Form ownerForm) : base(ownerForm)
        {
        }

        #region Privates

        /// <summary>
        /// Flips the flag stored on the SliceField, so the choice outlives this popup. It then
        /// syncs the button and asks the provider to rebuild its tree before repainting.
        /// </summary>
        private void ShowAvailable_Click(object sender, EventArgs e)
        {
            Field.SliceField.PopupShowAvailable = !Field.SliceField.PopupShowAvailable;
            UIStyleUtils.SetStatusChecked(showAvailableBtn, Field.SliceField.PopupShowAvailable);
            ((AxisFieldDataProvider)DataProvider).UpdateTree();
            this.Invalidate();
        }

        /// <summary>
        /// Rebuilds the footer in a fixed order; only OK and Cancel pass true as the second
        /// argument. The toggle's checked state is set from the field right after its button is
        /// created.
        /// </summary>
        private void UpdateButtons()
        {
            ClearFooter();
            AddFooterButton(Res.GetImage("popup", 0), false, Res.Get("Strings,sSelectAll"), new EventHandler(SelectAll_Click));
            AddFooterButton(Res.GetImage("popup", 1), false, Res.Get("Strings,sClearAll"), new EventHandler(ClearAll_Click));
            AddFooterButton(Res.GetImage("popup", 2), false, Res.Get("Strings,sInverse"), new EventHandler(InverseAll_Click));
            showAvailableBtn = AddFooterButton(Res.GetImage("popup", 7), false, Res.Get("Strings,sShowAvailable"), new EventHandler(ShowAvailable_Click));
            UIStyleUtils.SetStatusChecked(showAvailableBtn, Field.SliceField.PopupShowAvailable);
            AddFooterButton(Res.GetImage("popup", 3), true, Res.Get("Strings,sOkBtn"), new EventHandler(Ok_Click));
            AddFooterButton(Res.GetImage("popup", 4), true, Res.Get("Strings,sCancelBtn"), new EventHandler(Cancel_Click));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Получает или задает фильтр оси.
        /// </summary>
        public AxisField Field
        {
            get
            {
                // Returns null until a provider exists, which lets CloseUp test for it.
                if (DataProvider != null)
                    return ((AxisFieldDataProvider)DataProvider).AxisField;
                return null;
            }
            set
            {
                // An existing provider is reused and retargeted; only the first assignment creates
                // one.
                if (DataProvider != null)
                    ((AxisFieldDataProvider)DataProvider).AxisField = value;
                else
                    DataProvider = new AxisFieldDataProvider(value, false);
                // These steps read Field back through the provider, so the provider must already
                // hold the new value; a null value fails here.
                Width = Field.SliceField.PopupWidth;
                UpdateButtons();
                UpdateConstraints();
            }
        }

        public override void CloseUp(bool Cancel)
        {
            // Width is saved after the base close so the next opening restores it; this is skipped
            // when no field was ever set.
            base.CloseUp(Cancel);
            if (Field != null)
                Field.SliceField.PopupWidth = Width;
        }

        #endregion
    }
}
