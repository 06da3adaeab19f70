/*
 * Top of the sunburst node tree, created without a parent. It ends the palette lookup chain and
 * rebuilds its children from its record on demand.
 */
using FastReport.BG.Data;
using FastReport.BG.Styling;
using System.Drawing;

namespace FastReport.BG.Sunburst
{
    internal class SunburstRootNode : SunburstNode
    {
        public SunburstRootNode(Sunburst sunburst, HierarchicalRecord record)
            : base(null, record, sunburst)
        {
            // Replaces any children the base constructor created, so the root has none until
            // RebuildNodeHierarchy runs.
            children = new SunburstNodes();
        }

        /// <summary>
        /// Called from the base constructor. The root takes the Root style and skips the palette
        /// step, which would need a parent.
        /// </summary>
        protected override void UpdateStyle()
        {
            style.Assign(sunburst.Styles.Root);
        }

        internal void RebuildNodeHierarchy()
        {
            children.Clear();
            if (Record != null && Record.Children != null)
            {
                foreach (HierarchicalRecord record in this.Record.Children)
                {
                    children.Add(new SunburstNode(this, record, this.sunburst));
                }
            }
        }

        public override Color GetPaletteColor(int index)
        {
            return sunburst.Palette[index];
        }

        /// <summary>
        /// Returns the stored style, so the root never shows hover or selection styling.
        /// </summary>
        protected override Style DrawStyle
        {
            get { return style; }
        }
    }
}
