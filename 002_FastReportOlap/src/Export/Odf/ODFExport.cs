/*
 * Writes the table as a zip with three entries in a set order: the uncompressed mimetype, a
 * manifest listing the package root and content.xml, and content.xml itself. WriteTable opens the
 * archive over the caller's stream, and CreateXml gives each XML entry its own writer.
 * WriteContent turns the table's grid and covered flags into rows of cells.
 */
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace FastReport.Olap.Export.Odf
{
  /// <summary>
  /// Exports a slice or a cube to an OpenDocument spreadsheet (.ods): a zip holding the mimetype,
  /// the manifest and content.xml with one table. Spans become merged cells, numbers float cells.
  /// </summary>
  public class ODFExport : ExportBase
  {
    private const string MimeType = "application/vnd.oasis.opendocument.spreadsheet";
    private const string OfficeNs = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
    private const string TableNs = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
    private const string TextNs = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";

    internal override void WriteTable(ExportTable table, Stream stream)
    {
      // leaveOpen true keeps the caller's stream usable after the archive is disposed, which is
      // when the central directory is written.
      using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
      {
        // The mimetype comes first and unpacked, so a reader can tell the file by its first bytes.
        using (Stream s = zip.CreateEntry("mimetype", CompressionLevel.NoCompression).Open())
        {
          byte[] bytes = Encoding.ASCII.GetBytes(MimeType);
          s.Write(bytes, 0, bytes.Length);
        }
        using (XmlWriter w = CreateXml(zip, "META-INF/manifest.xml"))
        {
          const string ns = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";
          w.WriteStartElement("manifest", "manifest", ns);
          w.WriteAttributeString("manifest", "version", ns, "1.2");
          // The root entry repeats the package's media type from the mimetype entry.
          WriteFileEntry(w, ns, "/", MimeType);
          WriteFileEntry(w, ns, "content.xml", "text/xml");
          w.WriteEndElement();
        }
        using (XmlWriter w = CreateXml(zip, "content.xml"))
          WriteContent(w, table);
      }
    }

    private static XmlWriter CreateXml(ZipArchive zip, string name)
    {
      // UTF-8 without a byte-order mark. CloseOutput makes disposing the writer close the entry
      // stream, which a create-mode archive needs before it opens the next entry.
      return XmlWriter.Create(zip.CreateEntry(name).Open(), new XmlWriterSettings { Encoding = new UTF8Encoding(false), CloseOutput = true });
    }

    private static void WriteFileEntry(XmlWriter w, string ns, string path, string type)
    {
      w.WriteStartElement("manifest", "file-entry", ns);
      w.WriteAttributeString("manifest", "full-path", ns, path);
      w.WriteAttributeString("manifest", "media-type", ns, type);
      w.WriteEndElement();
    }

    private static void WriteContent(XmlWriter w, ExportTable table)
    {
      // grid and covered are indexed by row and column; a position whose grid entry is null is
      // written as an empty cell.
      ExportCell[,] grid = table.ToGrid();
      bool[,] covered = table.GetCovered();
      w.WriteStartElement("office", "document-content", OfficeNs);
      // Prefixes are declared once on the root, so nested table and text elements reuse them.
      w.WriteAttributeString("xmlns", "table", null, TableNs);
      w.WriteAttributeString("xmlns", "text", null, TextNs);
      w.WriteAttributeString("office", "version", OfficeNs, "1.2");
      w.WriteStartElement("office", "body", OfficeNs);
      w.WriteStartElement("office", "spreadsheet", OfficeNs);
      w.WriteStartElement("table", "table", TableNs);
      w.WriteAttributeString("table", "name", TableNs, table.Name);
      w.WriteStartElement("table", "table-column", TableNs);
      // One column element repeated ColCount times stands for all columns.
      w.WriteAttributeString("table", "number-columns-repeated", TableNs, table.ColCount.ToString());
      w.WriteEndElement();
      for (int r = 0; r < table.RowCount; r++)
      {
        w.WriteStartElement("table", "table-row", TableNs);
        for (int c = 0; c < table.ColCount; c++)
        {
          ExportCell cell = grid[r, c];
          // Every position gets exactly one element, covered or not, so cells keep their column
          // positions under merged spans.
          w.WriteStartElement("table", covered[r, c] ? "covered-table-cell" : "table-cell", TableNs);
          if (cell != null)
          {
            // Both counts are written when either exceeds 1, so a span two columns wide still
            // states a row span of 1.
            if (cell.ColSpan > 1 || cell.RowSpan > 1)
            {
              w.WriteAttributeString("table", "number-columns-spanned", TableNs, cell.ColSpan.ToString());
              w.WriteAttributeString("table", "number-rows-spanned", TableNs, cell.RowSpan.ToString());
            }
            // Numbers become float cells whose value is formatted with R, which round-trips the
            // double, in the invariant culture, which keeps a dot as the decimal separator.
            w.WriteAttributeString("office", "value-type", OfficeNs, cell.Number != null ? "float" : "string");
            if (cell.Number != null)
              w.WriteAttributeString("office", "value", OfficeNs, cell.Number.Value.ToString("R", CultureInfo.InvariantCulture));
            // The display text goes in a paragraph for every cell, numbers included.
            w.WriteElementString("text", "p", TextNs, cell.Text);
          }
          w.WriteEndElement();
        }
        w.WriteEndElement();
      }
      // Closes table, spreadsheet, body and document-content, in that order.
      w.WriteEndElement();
      w.WriteEndElement();
      w.WriteEndElement();
      w.WriteEndElement();
    }
  }
}
