using System;
using System.IO;
using System.Xml;

namespace FastReport.BG.Utils
{
    /// <summary>
    /// A tree of <see cref="XmlItem"/> objects saved to and loaded from XML.
    /// </summary>
    public class XmlDocument : IDisposable
    {
        private XmlItem root = new XmlItem();

        /// <summary>
        /// Gets the root item.
        /// </summary>
        public XmlItem Root { get { return root; } }

        /// <summary>
        /// Writes the document to the stream; the stream stays open.
        /// </summary>
        public void Save(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                Write(writer, root);
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Reads the document from the stream, replacing the current root.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="closeStream">Whether to close the stream after reading.</param>
        public void Load(Stream stream, bool closeStream)
        {
            XmlReaderSettings settings = new XmlReaderSettings { CloseInput = closeStream, DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                reader.MoveToContent();
                root = Read(reader);
            }
        }

        private static void Write(XmlWriter writer, XmlItem item)
        {
            writer.WriteStartElement(item.Name);
            foreach (var p in item.props)
                writer.WriteAttributeString(p.Key, p.Value);
            for (int i = 0; i < item.Count; i++)
                Write(writer, item[i]);
            writer.WriteEndElement();
        }

        private static XmlItem Read(XmlReader reader)
        {
            XmlItem item = new XmlItem();
            item.Name = reader.Name;
            bool empty = reader.IsEmptyElement;
            while (reader.MoveToNextAttribute())
                item.SetProp(reader.Name, reader.Value);
            reader.MoveToElement();
            reader.Read();
            if (empty)
                return item;
            while (reader.NodeType != XmlNodeType.EndElement && !reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    item.items.Add(Read(reader));
                }
                else
                    reader.Read();
            }
            reader.Read();
            return item;
        }

        /// <summary>
        /// Releases the item tree.
        /// </summary>
        public void Dispose()
        {
            root = new XmlItem();
        }
    }
}
