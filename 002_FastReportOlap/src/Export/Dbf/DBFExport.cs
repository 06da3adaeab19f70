using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace FastReport.Olap.Export.Dbf
{
  /// <summary>
  /// Exports a slice or a cube to a dBASE III table (.dbf). A cube's fields become the table's
  /// fields and its records the records; a slice's columns become fields F1, F2, ... and each grid
  /// row a record. A column whose values are all numbers is a numeric field, any other a character
  /// field. Texts are written in the Windows ANSI code page (Latin-1).
  /// </summary>
  public class DBFExport : ExportBase
  {
    private const int MaxCharLength = 254;
    private const int MaxNumLength = 20;

    internal override void WriteTable(ExportTable table, Stream stream)
    {
      Encoding enc = Encoding.GetEncoding("iso-8859-1");
      ExportCell[,] grid = table.ToGrid();
      int first = table.ColumnNames != null ? table.HeaderRows : 0;
      int count = table.RowCount - first;
      int n = table.ColCount;
      string[] names = new string[n];
      char[] types = new char[n];
      int[] lengths = new int[n];
      int[] decimals = new int[n];
      HashSet<string> used = new HashSet<string>();
      for (int c = 0; c < n; c++)
      {
        names[c] = FieldName(table.ColumnNames != null && c < table.ColumnNames.Length ? table.ColumnNames[c] : null, c, used);
        // A numeric field needs every value to be a number and to fit 20 places.
        bool numeric = count > 0;
        int len = 1;
        for (int r = first; r < table.RowCount; r++)
        {
          ExportCell cell = grid[r, c];
          if (cell != null && cell.Number == null && cell.Text != "")
            numeric = false;
          if (cell != null)
            len = Math.Max(len, Math.Min(MaxCharLength, enc.GetByteCount(cell.Text)));
          if (cell != null && cell.Number != null)
          {
            string s = cell.Number.Value.ToString("0.######", CultureInfo.InvariantCulture);
            int dot = s.IndexOf('.');
            decimals[c] = Math.Max(decimals[c], dot < 0 ? 0 : s.Length - dot - 1);
          }
        }
        if (numeric)
        {
          int numLen = 1;
          for (int r = first; r < table.RowCount; r++)
            if (grid[r, c] != null && grid[r, c].Number != null)
              numLen = Math.Max(numLen, FormatNumber(grid[r, c].Number.Value, decimals[c]).Length);
          // A number too wide for the field makes the column a character one, as wide as its texts.
          numeric = numLen <= MaxNumLength;
          if (numeric)
            len = numLen;
        }
        types[c] = numeric ? 'N' : 'C';
        lengths[c] = len;
        if (!numeric)
          decimals[c] = 0;
      }

      BinaryWriter w = new BinaryWriter(stream);
      DateTime now = DateTime.Now;
      int recordLength = 1;
      foreach (int len in lengths)
        recordLength += len;
      w.Write((byte)0x03);
      w.Write((byte)(now.Year - 1900));
      w.Write((byte)now.Month);
      w.Write((byte)now.Day);
      w.Write(count);
      w.Write((short)(32 + 32 * n + 1));
      w.Write((short)recordLength);
      // Reserved bytes; byte 29 names the code page (0x03: Windows ANSI).
      w.Write(new byte[17]);
      w.Write((byte)0x03);
      w.Write(new byte[2]);
      for (int c = 0; c < n; c++)
      {
        byte[] name = new byte[11];
        Encoding.ASCII.GetBytes(names[c], 0, names[c].Length, name, 0);
        w.Write(name);
        w.Write((byte)types[c]);
        w.Write(new byte[4]);
        w.Write((byte)lengths[c]);
        w.Write((byte)decimals[c]);
        w.Write(new byte[14]);
      }
      w.Write((byte)0x0D);
      for (int r = first; r < table.RowCount; r++)
      {
        w.Write((byte)' ');
        for (int c = 0; c < n; c++)
        {
          ExportCell cell = grid[r, c];
          byte[] field = new byte[lengths[c]];
          for (int i = 0; i < field.Length; i++)
            field[i] = (byte)' ';
          if (types[c] == 'N' && cell != null && cell.Number != null)
          {
            byte[] s = Encoding.ASCII.GetBytes(FormatNumber(cell.Number.Value, decimals[c]));
            Array.Copy(s, 0, field, field.Length - s.Length, s.Length);
          }
          else if (types[c] == 'C' && cell != null)
          {
            byte[] s = enc.GetBytes(cell.Text);
            Array.Copy(s, field, Math.Min(s.Length, field.Length));
          }
          w.Write(field);
        }
      }
      w.Write((byte)0x1A);
      w.Flush();
    }

    private static string FormatNumber(double value, int decimals)
    {
      return value.ToString("F" + decimals, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A field name of at most 10 letters, digits or underscores, upper case and unique in the
    /// table; a column without a usable name gets F and its number.
    /// </summary>
    private static string FieldName(string name, int col, HashSet<string> used)
    {
      StringBuilder sb = new StringBuilder();
      foreach (char ch in name ?? "")
        if (ch < 128 && (char.IsLetterOrDigit(ch) || ch == '_') && sb.Length < 10)
          sb.Append(char.ToUpperInvariant(ch));
      string root = sb.Length > 0 && char.IsLetter(sb[0]) ? sb.ToString() : "F" + (col + 1);
      string s = root;
      for (int i = 1; !used.Add(s); i++)
        s = root.Substring(0, Math.Min(root.Length, 10 - i.ToString().Length)) + i;
      return s;
    }
  }
}
