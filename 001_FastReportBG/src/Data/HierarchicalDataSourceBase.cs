using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FastReport.BG.Data
{
    /// <summary>
    /// Base class of the data sources of hierarchical charts: a root record whose children are the
    /// records shown.
    /// </summary>
    public abstract class HierarchicalDataSourceBase : Component, ISupportInitialize, IHierarchicalDataSource
    {
        private string valueMember = "";

        /// <summary>
        /// Depth of open BeginInit calls; sources rebuild their records only when it is zero.
        /// </summary>
        protected int updateCount;

        /// <summary>
        /// Occurs when the records change.
        /// </summary>
        public event EventHandler Change;

        /// <summary>
        /// Occurs when <see cref="ValueMember"/> changes.
        /// </summary>
        public event EventHandler ValueMemberChange;

        /// <summary>
        /// Occurs when the list of value members changes.
        /// </summary>
        public event EventHandler ValueMembersChange;

        /// <summary>
        /// Gets the top-level records.
        /// </summary>
        public abstract HierarchicalRecords Records { get; }

        /// <summary>
        /// Gets the root record, which holds <see cref="Records"/> as its children.
        /// </summary>
        public abstract HierarchicalRootRecord Root { get; }

        /// <summary>
        /// Gets or sets the name of the member the values come from.
        /// </summary>
        [DefaultValue("")]
        public virtual string ValueMember
        {
            get { return valueMember; }
            set
            {
                if (valueMember != value)
                {
                    valueMember = value;
                    DoValueMemberChange();
                }
            }
        }

        /// <summary>
        /// Gets the names of the members that can give values.
        /// </summary>
        public virtual IEnumerable<string> GetValueMembers()
        {
            return new string[0];
        }

        /// <summary>
        /// Starts a batch of changes.
        /// </summary>
        public virtual void BeginInit()
        {
            updateCount++;
        }

        /// <summary>
        /// Ends a batch of changes started by <see cref="BeginInit"/>.
        /// </summary>
        public virtual void EndInit()
        {
            updateCount--;
        }

        /// <summary>
        /// Raises the Change event.
        /// </summary>
        protected void DoChange()
        {
            Change?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the ValueMemberChange event.
        /// </summary>
        protected void DoValueMemberChange()
        {
            ValueMemberChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the ValueMembersChange event.
        /// </summary>
        protected void DoValueMembersChange()
        {
            ValueMembersChange?.Invoke(this, EventArgs.Empty);
        }

        IEnumerable<IHierarchicalRecord> IHierarchicalDataSource.Records
        {
            get { return Records; }
        }

        IHierarchicalRecord IHierarchicalDataSource.Root
        {
            get { return Root; }
        }
    }
}
