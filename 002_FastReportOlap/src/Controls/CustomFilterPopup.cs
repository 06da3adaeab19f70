/*
 * Base class for the filter popups, supplying protected footer handlers that subclasses wire to
 * their buttons. OK and Cancel close through CloseUp with false and true. The bulk buttons forward
 * to the current DataProvider, which must be set before any of them fires.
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
    /// Представляет всплывающее окно фильтра.
    /// </summary>
    public class CustomFilterPopup : CustomNodePopup
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CustomFilterPopup"/>.
        /// </summary>
        /// <param name="ownerForm">Родительская форма.</param>
        public CustomFilterPopup(Form ownerForm) : base(ownerForm)
        {
        }

        #region Privates

        protected void Cancel_Click(object sender, EventArgs e)
        {
            // true reports a cancelled close to CloseUp.
            CloseUp(true);
        }

        protected void Ok_Click(object sender, EventArgs e)
        {
            CloseUp(false);
        }

        protected void SelectAll_Click(object sender, EventArgs e)
        {
            DataProvider.SetAllNodeState(Types.CheckState.Checked);
        }

        protected void ClearAll_Click(object sender, EventArgs e)
        {
            DataProvider.SetAllNodeState(Types.CheckState.Unchecked);
        }

        protected void InverseAll_Click(object sender, EventArgs e)
        {
            // The inversion is left wholly to the provider.
            DataProvider.InverseNodeState();
        }

        #endregion
    }
}
