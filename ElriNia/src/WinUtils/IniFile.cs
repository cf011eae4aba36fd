using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace WinUtils
{
    /// <summary>
    /// Provides a manageable representation of an ini file, providing strongly typed access to the 
    /// keys and values as well as basic file creation and save functionality without the useless 
    /// bit depth of the core .NET implementation.
    /// </summary>
    /// <remarks>
    /// This ini class parses files according to common rules for ini files. Although slight differences
    /// occur between ini implementations, this class adheres to some basic and widely held rules throughout.
    /// Rules:
    /// 1) Lines that begin with a semi-colon are assumed to be comments
    /// 2) Empty lines are ignored
    /// 3) Lines that contain sections must begin with an opening and end with a closing square brace
    /// 4) Keys are formatted as Name=Value
    /// 
    /// The default behavior for reading or writing to the ini file is to always start reading and writing at the 
    /// top of the file given the user input for the section and key. Although, in theory, it would be 
    /// possible to have duplicated keys within an ini, this class disallows such behavior.
    /// 
    /// PERFORMANCE NOTE: Because this is a full implementation of a file parser, it is recommended that 
    /// the ini file is parsed, used and then released
    /// </remarks>
    public class IniFile
    {
        #region PROPERTIES
        /// <summary>
        /// Save writes to this path. The StreamReader constructor leaves it null, so set it before
        /// any Write or Remove call.
        /// </summary>
        public string FileName { get; set; }
        #endregion

        #region FIELDS
        /// <summary>
        /// Sections are kept in file order, and Save writes them back in this order.
        /// </summary>
        private List<Section> sections = new List<Section>();
        #endregion

        #region CTOR
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="path"></param>
        public IniFile(string path)
        {
            FileName = path;
            // A missing file reads as empty, and the first write creates it, as the callers that
            // open a settings file before checking for it expect. The loop below repeats Parse
            // line for line.
            if (!File.Exists(path))
                return;
            StreamReader sr = File.OpenText(path);
            Section sect = null;
            string line = sr.ReadLine();
            LineType lt = LineType.Other;
            while (line != null)
            {
                // Lines are trimmed before they are classified, so indented headers and keys are
                // accepted.
                line = line.Trim();
                lt = EvalLine(line);
                switch (lt)
                {
                    case LineType.Section:
                        line = RemoveBrackets(line);
                        // A repeated header, in any letter case, merges into the existing section.
                        sect = AddSection(line);
                        break;

                    case LineType.Key:
                        // Keys that appear before the first section header are dropped.
                        if (sect != null)
                        {
                            sect.AddLine(line);
                        }
                        break;
                }//switch
                line = sr.ReadLine();
            }
            sr.Close();
            sr.Dispose();
        }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="source">An open StreamReader to the source Ini file</param>
        public IniFile(StreamReader source)
        {
            // The caller keeps ownership of source: it is neither closed nor disposed here, and
            // FileName stays unset.
            Parse(source);
        }
        #endregion

        #region IMPLEMENTATION
        /// <summary>
        /// Parses an ini file into a IniSection and IniKeyPairs
        /// </summary>
        /// <param name="sr">The open StreamReader to the source</param>
        private void Parse(StreamReader sr)
        {
            Section sect = null;
            string line = sr.ReadLine();
            LineType lt = LineType.Other;

            while (line != null)
            {
                line = line.Trim();
                lt = EvalLine(line);
                switch (lt)
                {
                    case LineType.Section:
                        line = RemoveBrackets(line);
                        sect = AddSection(line);
                        break;

                    case LineType.Key:
                        if (sect != null)
                        {
                            sect.AddLine(line);
                        }
                        break;
                }//switch
                line = sr.ReadLine();
            }//while
        }//Parse

        /// <summary>
        /// Read a string value
        /// </summary>
        /// <param name="section">The Section name</param>
        /// <param name="key">The Key name</param>
        /// <returns>The string value</returns>
        /// <remarks>If section or n key does not exist, this function returns an empty string</remarks>
        public string ReadString(string section, string key)
        {
            // A key present with an empty value returns an empty string; only a missing section or
            // key gives the empty default.
            return ReadValue(section, key, String.Empty);
        }

        /// <summary>
        /// Read a string value
        /// </summary>
        /// <param name="section">The Section name</param>
        /// <param name="key">The Key name</param>
        /// <param name="defValue">The default value</param>
        /// <returns>The string value</returns>
        public string ReadString(string section, string key, string defValue)
        {
            // defValue is used only when the section or key is missing. "key=" still returns an
            // empty string.
            return ReadValue(section, key, defValue);
        }

        /// <summary>
        /// Read an integer value
        /// </summary>
        /// <param name="section">The Section name</param>
        /// <param name="key">The Key name</param>
        /// <param name="defValue">The default value</param>
        /// <returns>An integer value</returns>
        public int ReadInteger(string section, string key, int defValue)
        {
            int nRetval = defValue;
            string val = ReadValue(section, key, string.Empty);
            // An empty or missing value keeps defValue. A present but unparsable value such as
            // "abc" yields 0, because TryParse writes 0 on failure.
            if (!string.IsNullOrEmpty(val))
            {
                int.TryParse(val, out nRetval);
            }
            return nRetval;
        }

        /// <summary>
        /// Reads a bool value
        /// </summary>
        /// <param name="section">the Section Name</param>
        /// <param name="key">The Key name</param>
        /// <param name="defValue">The default value</param>
        /// <returns>A booleam value</returns>
        public bool ReadBoolean(string section, string key, bool defValue)
        {
            bool retVal = defValue;
            string val = ReadValue(section, key, string.Empty);
            if (!string.IsNullOrEmpty(val))
            {
                // Only "true" or "false", in any case, parse. Any other present value, such as
                // "1", yields false rather than defValue.
                bool.TryParse(val, out retVal);
            }
            return retVal;
        }

        public void WriteString(string section, string key, string val)
        {
            // This creates the section if needed, overwrites any existing value, and then rewrites
            // the whole file at once.
            Section sect = this.AddSection(section);
            sect.PutValue(key, val);
            Save();
        }

        public void RemoveValue(string section, string key)
        {
            // Nothing is saved when the section does not exist.
            Section sect = this.GetSection(section);
            if (sect != null)
            {
                sect.RemoveValue(key);
                Save();
            }
        }

        public string[] GetValueNames(string section)
        {
            // A missing section gives an empty array, not null.
            string[] rg = new string[0];
            Section sect = this.GetSection(section);
            if (sect != null)
            {
                rg = sect.GetKeyNames();
            }
            return rg;
        }

        public string[] GetSectionNames()
        {
            List<string> sl = new List<string>();
            foreach (Section sel in this.sections)
            {
                sl.Add(sel.Name);
            }
            return sl.ToArray();
        }

        public void RemoveSection(string section)
        {
            // The file is saved only if the section existed.
            Section sect = this.GetSection(section);
            if (sect != null)
            {
                sections.Remove(sect);
                Save();
            }
        }

        /// <summary>
        /// Core Read Functionality
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defValue"></param>
        /// <returns></returns>
        internal string ReadValue(string section, string key, string defValue)
        {
            string retVal = null;
            Section sect = GetSection(section);
            if (sect != null)
            {
                retVal = sect.GetValue(key);
            }
            if (retVal == null) retVal = defValue;
            return retVal;
        }

        /// <summary>
        /// Writes this ini file back to FileName
        /// </summary>
        internal void Save()
        {
            // The file is rebuilt from the parsed data, so comments, blank lines and the original
            // spacing are not kept. WriteAllText writes UTF-8 without a byte order mark.
            File.WriteAllText(this.FileName, this.ToString());
        }

        /// <summary>
        /// Adds a section to the parsed sections (if not yet present) and returns it
        /// </summary>
        /// <param name="sectName"></param>
        /// <returns></returns>
        internal Section AddSection(string sectName)
        {
            Section sel = GetSection(sectName);
            if (sel == null)
            {
                sel = new Section(sectName);
                sections.Add(sel);
            }
            return sel;
        }

        internal Section GetSection(string name)
        {
            Section sel = null;
            foreach (Section s in sections)
            {
                // Names match ignoring case, by the current culture's rules, and the first match
                // wins.
                if (String.Compare(s.Name, name, true) == 0)
                {
                    sel = s;
                    break;
                }
            }
            return sel;
        }

        private LineType EvalLine(string line)
        {
            LineType lt = LineType.Other;
            if (!string.IsNullOrEmpty(line))
            {
                // The bracket test comes first, so "[a=b]" is a section. After that, lines
                // starting with ";" are comments even when they contain "=". A key line needs "="
                // somewhere after its first character.
                if (line[0] == '[' && line[line.Length - 1] == (']'))
                {
                    lt = LineType.Section;
                }
                else if (line[0] == ';')
                    lt = LineType.Comment;
                else if (line.IndexOf('=') > 0)
                    lt = LineType.Key;
            }
            return lt;
        }

        private string RemoveBrackets(string line)
        {
            // This strips surrounding spaces and every bracket at either end, so "[ Main ]" gives
            // "Main".
            char[] removeChars = { ' ', '[', ']' };
            return line.Trim(removeChars);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Section sect in sections)
            {
                sb.Append(sect);
            }
            return sb.ToString();
        }

        #endregion

        #region INNER CLASSES
        /// <summary>
        /// This inner class encapsulates a single ini file section. It contains a the section name and
        /// all the key/value pairs
        /// </summary>
        internal class Section
        {
            #region FIELDS
            /// <summary>
            /// The section name
            /// </summary>
            internal string Name;

            /// <summary>
            /// Key/Value combinations
            /// </summary>
            internal NameValueCollection KeyPairs;
            #endregion

            #region IMPLEMENTATION
            /// <summary>
            /// CTOR
            /// </summary>
            /// <param name="name"></param>
            internal Section(string name)
            {
                Name = name;
                KeyPairs = new NameValueCollection();
            }

            /// <summary>
            /// Adds a key/value pair to the section, given a source line from the ini file
            /// </summary>
            /// <param name="line"></param>
            internal void AddLine(string line)
            {
                // The line splits at the first "=", so "a=b=c" gives key "a" and value "b=c".
                // Spaces around "=" stay part of the key and value, so "a = b" stores the key "a
                // ".
                int x = line.IndexOf('=');
                if (x > 0)
                {
                    string key = line.Substring(0, x);
                    string val = line.Substring(x + 1);
                    // A repeated key overwrites the earlier value. The default NameValueCollection
                    // matches keys ignoring case.
                    KeyPairs[key] = val;
                }
            }

            internal string[] GetKeyNames()
            {
                return KeyPairs.AllKeys;
            }

            /// <summary>
            /// Return the value for a given key, returns null if not found
            /// </summary>
            /// <param name="key">the key of the pair</param>
            /// <returns>the value, possibly null</returns>
            internal string GetValue(string key)
            {
                // This is null when the key is absent, and ReadValue relies on that to apply its
                // default.
                return KeyPairs[key];
            }

            internal void PutValue(string key, string val)
            {
                KeyPairs[key] = val;
            }

            internal void RemoveValue(string key)
            {
                KeyPairs.Remove(key);
            }

            public override bool Equals(object obj)
            {
                bool retVal = false;
                Section sect = obj as Section;
                if (sect != null)
                {
                    // Sections are equal when their names match ignoring case, the same test
                    // GetSection uses.
                    retVal = String.Compare(sect.Name, this.Name, true) == 0;
                }
                return retVal;
            }

            public override int GetHashCode()
            {
                return this.Name.GetHashCode();
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                // This writes "[Name]", then one "key=value" line per key, each ending with
                // Environment.NewLine.
                sb.AppendFormat("[{0}]", Name);
                sb.AppendLine();
                foreach (string key in KeyPairs.AllKeys)
                {
                    sb.AppendFormat("{0}={1}", key, KeyPairs[key]);
                    sb.AppendLine();
                }
                return sb.ToString();
            }
            #endregion
        }//Section
        #endregion

        /// <summary>
        /// Enumeration what kind of line has been found
        /// </summary>
        private enum LineType
        {
            /// <summary>
            /// Comment and Other lines are classified but never stored.
            /// </summary>
            Section,
            Key,
            Comment,
            Other,
        }//enum

    }//class
}
