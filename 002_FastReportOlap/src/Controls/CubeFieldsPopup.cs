/*
 * Popup listing a cube's fields with check boxes. Setting Cube wraps the cube in a new
 * CubeFieldsDataProvider and rebuilds the footer. The typed DataProvider property hides the base
 * one and casts its value, so every handler here talks to the cube provider directly. Footer
 * buttons check, clear or invert nodes through the provider, and OK and Cancel close with
 * CloseUp(false) and CloseUp(true). The class derives from CustomNodePopup directly, so it carries
 * its own copies of these handlers rather than those of CustomFilterPopup.
 */
using System;
using System.Windows.Forms;
using FastReport.Olap.Slice;
using FastReport.Olap.Styling;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;
using FastReport.Olap.Cube;

namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Представляет всплывающее окно для работы с полями куба.
    /// </summary>
    public class CubeFieldsPopup : CustomNodePopup
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="CubeFieldsPopup"/>.
        /// </summary>
        /// <param name="ownerForm">Родительская форма.</param>
        public CubeFieldsPopup(Form ownerForm) : base(ownerForm)
        {
        }

        /// <summary>
        /// Получает или задает поставщик данных для полей куба.
        /// </summary>
        public new CubeFieldsDataProvider DataProvider
		{
			// The cast throws if the base holds a provider of another type; a null base value
			// comes back as null.
			get { return (CubeFieldsDataProvider)base.DataProvider; }
			set { base.DataProvider = value; }
        }

        /// <summary>
        /// Получает или задает куб.
        /// </summary>
        public Cube.Cube Cube
        {
            // Reads through the provider, so Cube or DataProvider must have been set first.
            get { return DataProvider.cube; }
            set 
            { 
                // A fresh provider is built on every assignment, unlike AxisFilterPopup and
                // FilterPopup, which reuse theirs. The footer is rebuilt afterwards, and no
                // constraint update follows.
                DataProvider = new CubeFieldsDataProvider(value);
                UpdateButtons();
            }
        }

        #region Privates

        /// <summary>
        /// Three bulk-check buttons plus OK and Cancel; only OK and Cancel pass true as the second
        /// argument.
        /// </summary>
        private void UpdateButtons()
        {
            ClearFooter();
            AddFooterButton(Res.GetImage("popup", 0), false, Res.Get("Strings,sSelectAll"), new EventHandler(SelectAll_Click));
            AddFooterButton(Res.GetImage("popup", 1), false, Res.Get("Strings,sClearAll"), new EventHandler(ClearAll_Click));
            AddFooterButton(Res.GetImage("popup", 2), false, Res.Get("Strings,sInverse"), new EventHandler(InverseAll_Click));

            AddFooterButton(Res.GetImage("popup", 3), true, Res.Get("Strings,sOkBtn"), new EventHandler(Ok_Click));
            AddFooterButton(Res.GetImage("popup", 4), true, Res.Get("Strings,sCancelBtn"), new EventHandler(Cancel_Click));
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // true marks the close as cancelled; OK passes false.
            CloseUp(true);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            CloseUp(false);
        }

        private void SelectAll_Click(object sender, EventArgs e)
        {
            // Applies the checked state to the nodes through the provider.
            DataProvider.SetAllNodeState(Types.CheckState.Checked);
        }

        private void ClearAll_Click(object sender, EventArgs e)
        {
            DataProvider.SetAllNodeState(Types.CheckState.Unchecked);
        }

        private void InverseAll_Click(object sender, EventArgs e)
        {
            // The inversion is left entirely to the provider.
            DataProvider.InverseNodeState();
        }

        #endregion
    }
}
