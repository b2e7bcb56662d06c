/*
 * Loads an XML text asset from Resources and keeps one language's entries as name-to-text pairs.
 * Lookups return the stored text, or an empty string for an unknown name.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

namespace Etc.Classes.Lang
{
    public class Lang
    {
        private Hashtable Strings;
        public Lang(string path,string language)
        {
            setLanguage(path, language);
        }

        public void setLanguage(string file_name, string language)
        {
            TextAsset xml = Resources.Load <TextAsset>(file_name);
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the XML are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml.text);

            Strings = new Hashtable();
            XmlElement elem = xmlDoc.DocumentElement;
            // Only the first element whose tag is the language name is read. Each of its children
            // becomes one entry.
            XmlNodeList nodes = elem.GetElementsByTagName(language)[0].ChildNodes;
            foreach (XmlNode n in nodes)
            {
                // A repeated child name makes Hashtable.Add throw.
                Strings.Add(n.Name, n.InnerText);
            }
            
        }

        public string getString(string name)
        {
            if (!Strings.ContainsKey(name))
                return string.Empty;
            return Strings[name].ToString();
        }
    }


}
