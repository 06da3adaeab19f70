using System;

namespace FastReport.BG.Data
{
    /// <summary>
    /// A single data item: its caption, numeric value and user data.
    /// </summary>
    public interface IRecord
    {
        string Text { get; set; }
        double Value { get; set; }
        object Tag { get; set; }
    }

    public interface IRecordOwner
    {
        IRecord Record { get; }
    }

    /// <summary>
    /// Base class of chart records: stores the text, value and tag and raises Change when one of
    /// them changes.
    /// </summary>
    public abstract class RecordBase : IRecord
    {
        private string text = "";
        private double value;
        private object tag;

        /// <summary>
        /// Occurs when the record changes.
        /// </summary>
        public event EventHandler Change;

        /// <summary>
        /// Gets or sets the text (caption) of the record.
        /// </summary>
        public virtual string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    DoChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the record.
        /// </summary>
        public virtual double Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    DoChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets user data.
        /// </summary>
        public virtual object Tag
        {
            get { return tag; }
            set
            {
                if (tag != value)
                {
                    tag = value;
                    DoChange();
                }
            }
        }

        /// <summary>
        /// Raises the Change event.
        /// </summary>
        protected internal virtual void DoChange()
        {
            Change?.Invoke(this, EventArgs.Empty);
        }
    }
}
