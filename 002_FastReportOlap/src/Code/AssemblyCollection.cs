/*
 * A typed list of AssemblyDescriptor objects on top of CollectionBase's untyped List. Null items
 * are never stored: AddRange goes through Add, Add refuses null, and Insert ignores null.
 */
using System;
using System.Collections;


namespace FastReport.Olap.Code
{
  internal class AssemblyCollection : CollectionBase
  {
    public AssemblyDescriptor this[int index]
    {
      get { return List[index] as AssemblyDescriptor; }
      set { List[index] = value; }
    }

    public void AddRange(AssemblyDescriptor[] range)
    {
      foreach (AssemblyDescriptor item in range)
      {
        Add(item);
      }
    }

    public int Add(AssemblyDescriptor value)
    {
      // Returns -1 for null instead of an index, so callers can tell that nothing was added.
      if (value == null)
        return -1;
        return List.Add(value);
    }

    public void Insert(int index, AssemblyDescriptor value)
    {
      if (value != null)
				List.Insert(index, value);
    }

    public void Remove(AssemblyDescriptor value)
    {
			List.Remove(value);
    }

    public int IndexOf(AssemblyDescriptor value)
    {
      return List.IndexOf(value);
    }

    public bool Contains(AssemblyDescriptor value)
    {
      return List.Contains(value);
    }

  }
}
