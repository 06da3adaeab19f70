/*
 * Holds the two crumb styles, normal and hover, in slots 0 and 1 of an indexed style collection.
 * Each slot is created with its own default style class and named from Res.Get.
 */
using FastReport.BG.Styling;
using FastReport.BG.Utils;
using System.ComponentModel;

namespace FastReport.BG.BreadCrumbs
{
    public class BreadCrumbsStyles : ArrayStyles
    {
        #region Style Names

        /// <summary>
        /// These indices also serve as positions in styleNames and as the FirstIndex and LastIndex
        /// bounds.
        /// </summary>
        private const int idxBreadCrumb = 0;
        private const int idxBreadCrumbHover = 1;

        private static readonly string[] styleNames = new string[]
        {
            "Styles,BreadCrumb",
            "Styles,BreadCrumbHover",
        };

        #endregion

        #region Properties

        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style BreadCrumb
        {
            get { return this[idxBreadCrumb]; }
        }

        [Browsable(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style BreadCrumbHover
        {
            get { return this[idxBreadCrumbHover]; }
        }

        [Browsable(false)]
        public override int FirstIndex
        {
            get { return idxBreadCrumb; }
        }

        [Browsable(false)]
        public override int LastIndex
        {
            get { return idxBreadCrumbHover; }
        }

        #endregion

        #region Public Methods

        public override string GetStyleName(int Index)
        {
            // Indices outside 0..1 are passed to the base class.
            if (Index >= FirstIndex && Index <= LastIndex)
                return Res.Get(styleNames[Index]);

            return base.GetStyleName(Index);
        }

        protected override Style NewStyle(int index)
        {
            // Slot 0 gets the plain crumb style and slot 1 the hatch-filled hover style; any other
            // index is passed to the base class.
            switch (index)
            {
                case idxBreadCrumb:
                    return new BreadCrumbStyle();

                case idxBreadCrumbHover:
                    return new BreadCrumbHoverStyle();

                default:
                    return base.NewStyle(index);
            }
        }

        #endregion

    }
}
