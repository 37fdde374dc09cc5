using System;
using System.Collections;

namespace Gardalia.Objects
{
    /// <summary>
    /// A named group of file extensions with an ordering index.
    /// </summary>
    public class PriorityFileType
    {
        /// <summary>
        /// Gets or sets the index of the priority file type.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the display name.  (ex: "Word Documents")
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the file types.  (ex: "doc", "rtf", "txt")
        /// </summary>
        /// <value>The file types.</value>
        public ArrayList FileTypes { get; set; }

        public PriorityFileType(int index, string displayname, ArrayList filetypes)
        {
            Index = index;
            DisplayName = displayname;
            FileTypes = filetypes;
        }

        public PriorityFileType()
        {
            Index = 0;
            DisplayName = String.Empty;
            FileTypes = new ArrayList();
        }

        /// <summary>
        /// Formats as index|extensions|name, for example 2|doc,rtf,txt|Word Documents. Every entry
        /// in FileTypes must be a string, or the array conversion throws.
        /// </summary>
        public override string ToString()
        {
            string[] a = (string[])FileTypes.ToArray(typeof(string));
            string filetypes = string.Join(",", a);
            return String.Format("{0}|{1}|{2}", Index, filetypes, DisplayName);
        }
    }
}
