/*
 * Base user control for highlight editors: a subclass names a GraphicHighlight type through
 * GetHighlightClass, and the constructor builds one instance of it and subscribes HighlightChanged
 * to its Changed event before laying out the control. Subclasses react to edits by overriding
 * HighlightChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using FastReport.Olap.Slice;
using FastReport.Olap.Highlight;

namespace FastReport.Olap.Forms.Highlight
{
    [System.ComponentModel.ToolboxItem(false)]
    public class BaseHighlightEditor : UserControl
    {
        private FastReport.Olap.Highlight.GraphicHighlight highlight;
        private FastReport.Olap.Slice.Slice slice;
        private System.ComponentModel.IContainer components;

        public BaseHighlightEditor()
        {
            // Create Highlight chat objects
            Type myType = GetHighlightClass();
            if (myType != null)
            {
                // The chosen type needs a public constructor taking a single CustomHighlights
                // argument; null is passed for it here.
                highlight = myType.GetConstructor(new Type[] { typeof(CustomHighlights) }).Invoke(new Object[] { null }) as GraphicHighlight;
                highlight.Changed += new EventHandler(HighlightChanged);
            }

            InitializeComponent();
        }

        public virtual void Localize()
        { 
        }

        public virtual System.Type GetHighlightClass()
        { 
            // The base returns null, so without an override no highlight object is created and no
            // Changed handler is attached.
            return null;
        }

        public virtual string Caption
        {
            get { return this.highlight.Caption; }
        }
 
        public virtual int PreferredIndex
        {
            get { return 0; }
        }

        protected virtual void HighlightChanged(Object sender, EventArgs e)
        {
        }

        public FastReport.Olap.Highlight.GraphicHighlight Highlight
        {
            get { return highlight; }
            // Values are assigned into the existing instance rather than replacing it, so the
            // Changed subscription from the constructor stays attached.
            set { highlight.Assign(value);  }
        }

        internal Slice.Slice Slice
        {
            get { return this.slice; }
            set
            {
                this.slice = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseHighlightEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseHighlightEditor";
            this.Size = new System.Drawing.Size(273, 143);
            this.ResumeLayout(false);
        }
    }
}
