/*
 * Stores a task's start and end and keeps the base numeric Value equal to its length in days.
 * Setting EndDate updates Value, and setting Value updates the end.
 */
using System;
using FastReport.BG.Data;

namespace FastReport.BG.Gantt
{
    public class GanttRecord : RecordBase
    {
        public DateTime StartDate { get; set; }
        private DateTime endDate;
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                endDate = value;
                // Days drops the fraction, so a span of two and a half days gives 2. Setting
                // StartDate later changes neither Value nor EndDate.
                base.Value = (EndDate - StartDate).Days;
            }
        }
        public int Index { get; set; }

        public override double Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                base.Value = value;
                // Writes the field rather than EndDate, so the two setters do not call each other;
                // a Value of 2.5 puts the end 60 hours after StartDate.
                endDate = StartDate.AddDays(Value);
            }
        }

        /// <summary>
        /// StartDate is copied before EndDate, so Value is derived from the copied dates.
        /// </summary>
        public void Assign(GanttRecord record)
        {
            this.Text = record.Text;
            this.StartDate = record.StartDate;
            this.EndDate = record.EndDate;
            this.Index = record.Index;
        }
    }
}
