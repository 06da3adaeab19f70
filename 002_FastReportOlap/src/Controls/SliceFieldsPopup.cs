using System.Windows.Forms;
using FastReport.Olap.Styling;
using FastReport.Olap.Slice;
using FastReport.Olap.Utils;
using FastReport.Olap.Types;


namespace FastReport.Olap.Controls
{
    /// <summary>
    /// Представляет всплывающее окно для выбора полей куба. 
    /// </summary>
    public class SliceFieldsPopup : CustomNodePopup
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="SliceFieldsPopup"/>.
        /// </summary>
        /// <param name="ownerForm">Родительская форма.</param>
        public SliceFieldsPopup(Form ownerForm) : base(ownerForm)
        {
        }

        /// <summary>
        /// Получает или задает поставщик данных для слайса.
        /// </summary>
        public new SliceFieldsDataProvider DataProvider
		{
			// The cast throws InvalidCastException if the base holds any other provider type.
			get { return (SliceFieldsDataProvider)base.DataProvider; }
			set { base.DataProvider = value; }
		}

        /// <summary>
        /// Получает или задает слайс.
        /// </summary>
        public Slice.Slice Slice
        {
            // Throws if no slice has been assigned, since DataProvider is then null.
            get { return DataProvider.slice; }
            // Replaces the provider on every assignment; no footer buttons are added here, unlike
            // CubeFieldsPopup.
            set { DataProvider = new SliceFieldsDataProvider(value); }
        }
    }
}
