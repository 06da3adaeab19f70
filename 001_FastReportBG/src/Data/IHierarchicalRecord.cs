/*
 * Describes hierarchical data: a source that exposes its root and all of its records, and records
 * that report their type (value or group), level, index, parent and children.
 */
using System.Collections.Generic;

namespace FastReport.BG.Data
{
    public enum HierarchicalRecordType
    {
        Value,
        Group
    }

    public interface IHierarchicalDataSource
    {
        IEnumerable<IHierarchicalRecord> Records { get; }
        IHierarchicalRecord Root { get; }
    }

    public interface IHierarchicalRecord : IRecord
    {
        HierarchicalRecordType RecordType { get; }
        
        int Level { get; }
        int Index { get; }

        IHierarchicalRecord Parent { get; }
        IEnumerable<IHierarchicalRecord> Children { get; }
    }
}
