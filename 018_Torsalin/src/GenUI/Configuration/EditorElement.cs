/*
 * A configuration element with a required key attribute "name" and a required attribute "type".
 * Both are read and written through the base indexer.
 */
using System;
using System.Configuration;

namespace Torsalin.GenUI.Configuration
{
    public class EditorElement : ConfigurationElement
    {
        public EditorElement()
        {

        }

        public EditorElement(String name, String type)
        {
            this["name"] = name;
            this["type"] = type;
        }

        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public String Name
        {
            get { return (String)this["name"]; }
            set { this["name"] = value; }
        }

        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return (String)this["type"]; }
            set { this["type"] = value; }
        }
    }
}
