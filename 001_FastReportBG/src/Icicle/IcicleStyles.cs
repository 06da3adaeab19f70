using System.ComponentModel;
using FastReport.BG.Styling;

namespace FastReport.BG.Icicle
{
	/// <summary>
	/// The styles of an Icicle: records, hovered records and selected records. They share the
	/// sunburst record looks, with white borders between the bands.
	/// </summary>
	public class IcicleStyles : ArrayStyles
	{
		private const int idxRecord = 0;
		private const int idxRecordHover = 1;
		private const int idxRecordSelected = 2;
		private static readonly string[] styleNames = { "Styles,Record", "Styles,RecordHover", "Styles,RecordSelected" };

		/// <summary>
		/// Creates the style of the slot with the specified index.
		/// </summary>
		protected override Style NewStyle(int index)
		{
			switch (index)
			{
				case idxRecord: return new Sunburst.RecordStyle();
				case idxRecordHover: return new Sunburst.RecordHoverStyle();
				case idxRecordSelected: return new Sunburst.RecordSelectedStyle();
			}
			return base.NewStyle(index);
		}

		/// <summary>
		/// Gets the displayed name of the style with the specified index.
		/// </summary>
		public override string GetStyleName(int Index)
		{
			if (Index >= FirstIndex && Index <= LastIndex)
				return Utils.Res.Get(styleNames[Index]);
			return base.GetStyleName(Index);
		}

		[Browsable(false)]
		public override int FirstIndex { get { return idxRecord; } }

		[Browsable(false)]
		public override int LastIndex { get { return idxRecordSelected; } }

		/// <summary>
		/// Gets the style of records.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style Record { get { return this[idxRecord]; } }

		/// <summary>
		/// Gets the style merged into a hovered record.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style RecordHover { get { return this[idxRecordHover]; } }

		/// <summary>
		/// Gets the style merged into a selected record.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Style RecordSelected { get { return this[idxRecordSelected]; } }
	}
}
