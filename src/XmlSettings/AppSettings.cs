/*
 * Keeps settings in memory as sections of named values and writes them to an XML file with each
 * value's type name beside its text, so Load can rebuild values of the same type. Values are
 * converted to and from invariant-culture text with TypeDescriptor converters. ArrayList values
 * nest one Item element per entry, and each entry is typed on its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace XmlSettings
{
    /// <summary>
    /// セクションごとの名前付きの値を、保存した時の型のままXMLファイルに読み書きする
    /// </summary>
    public class AppSettings
    {
        // ArrayListの要素も含めて、読み戻せる型
        private static readonly Type[] _Types = { typeof(string), typeof(bool), typeof(int), typeof(Point), typeof(Size) };

        /// <summary>
        /// Maps section name to key to value. GetVal and SetVal read and change it, while Save and
        /// Load mirror it to disk.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> Sections = new Dictionary<string, Dictionary<string, object>>();

        public AppSettings(string name)
        {
            // ファイル名はLoad、Saveの時に渡される
        }

        public object GetVal(string section, string key, object def)
        {
            Dictionary<string, object> s;
            object v;
            if (Sections.TryGetValue(section, out s) && s.TryGetValue(key, out v)) return v;
            return def;
        }

        public void SetVal(string section, string key, object value)
        {
            // The first value set in a section creates that section.
            if (!Sections.ContainsKey(section)) Sections[section] = new Dictionary<string, object>();
            Sections[section][key] = value;
        }

        public void Load(string name)
        {
            // 全部読めてから入れるので、壊れたファイルは何も変えない
            XDocument doc = XDocument.Load(FilePath(name));
            // Duplicate section names or keys, or a type name outside the readable list, throw
            // here before Sections is touched. Sections from the file replace whole sections of
            // the same name, and other sections stay as they are.
            var loaded = doc.Root.Elements("Section").ToDictionary(s => (string)s.Attribute("Name"),
                s => s.Elements("Value").ToDictionary(v => (string)v.Attribute("Key"), FromXml));
            foreach (var s in loaded) Sections[s.Key] = s.Value;
        }

        public void Save(string name)
        {
            XElement root = new XElement("AppSettings", Sections.Select(s => new XElement("Section", new XAttribute("Name", s.Key),
                s.Value.Where(v => v.Value != null).Select(v => ToXml("Value", v.Value, new XAttribute("Key", v.Key))))));
            new XDocument(root).Save(FilePath(name));
        }

        // 起動フォルダのname.xml、フルパスはそのまま
        private static string FilePath(string name)
        {
            // Example: name WindowsLocation gives WindowsLocation.xml in the startup folder; a
            // rooted name replaces the folder and only gains .xml.
            return Path.Combine(Application.StartupPath, name + ".xml");
        }

        private static XElement ToXml(string tag, object value, params object[] content)
        {
            // The Key attribute comes in through content ahead of Type. For example, the int 2
            // under key Windows_State becomes a Value element with Key="Windows_State"
            // Type="Int32" and text 2.
            XElement e = new XElement(tag, content, new XAttribute("Type", value.GetType().Name));
            if (value is ArrayList)
            {
                foreach (object o in (ArrayList)value) e.Add(ToXml("Item", o));
            }
            else
            {
                e.Add(TypeDescriptor.GetConverter(value).ConvertToInvariantString(value));
            }
            return e;
        }

        private static object FromXml(XElement e)
        {
            string type = (string)e.Attribute("Type");
            if (type == typeof(ArrayList).Name) return new ArrayList(e.Elements("Item").Select(FromXml).ToList());
            // Example: Type Int32 with text 2 gives the int 2, and an unknown type name makes
            // First throw.
            Type t = _Types.First(x => x.Name == type);
            return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(e.Value);
        }
    }
}
