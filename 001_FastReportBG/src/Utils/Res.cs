using System.Collections.Generic;
using System.IO;

namespace FastReport.BG.Utils
{
    /// <summary>
    /// Gives the localized strings of the library, read from the embedded English resource file.
    /// </summary>
    /// <remarks>
    /// The file holds sections in brackets and key=text lines; a string is named by its section and
    /// key joined with a comma, for example "Strings,MaxDepth".
    /// </remarks>
    public static class Res
    {
        private static Dictionary<string, string> strings;

        private static Dictionary<string, string> Load()
        {
            var result = new Dictionary<string, string>();
            using (Stream s = typeof(Res).Assembly.GetManifestResourceStream("FastReport.BG.Resources.en.ini"))
            using (StreamReader reader = new StreamReader(s))
            {
                string section = "";
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line[0] == ';')
                        continue;
                    if (line[0] == '[' && line[line.Length - 1] == ']')
                    {
                        section = line.Substring(1, line.Length - 2);
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        string key = line.Substring(0, eq).Trim();
                        result[section.Length == 0 ? key : section + "," + key] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the string with the specified name; a missing name is returned as it is.
        /// </summary>
        public static string Get(string id)
        {
            if (strings == null)
                strings = Load();
            return strings.TryGetValue(id, out string text) ? text : id;
        }
    }

    /// <summary>
    /// Gives the strings of one resource category.
    /// </summary>
    public class MyRes
    {
        private readonly string category;

        /// <summary>
        /// Creates an accessor for the specified category, such as "Forms,StyleEditor".
        /// </summary>
        public MyRes(string category)
        {
            this.category = category;
        }

        /// <summary>
        /// Gets the string of the category with the specified key; an empty key gives the category's
        /// own text.
        /// </summary>
        public string Get(string id)
        {
            return Res.Get(string.IsNullOrEmpty(id) ? category : category + "," + id);
        }
    }

    /// <summary>
    /// Gives the images of the library.
    /// </summary>
    public static class ResourceLoader
    {
        /// <summary>
        /// Gets the image with the specified name; the images are blank placeholders.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmap(string name)
        {
            return new System.Drawing.Bitmap(16, 16);
        }
    }
}
