/*
 * Exposes the EditorElementCollection stored under the "editors" property as the section's default
 * collection.
 */
using System.Configuration;

namespace Torsalin.GenUI.Configuration
{
    public class EditorManagerConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("editors", IsDefaultCollection = true)]
        [ConfigurationCollection(typeof(EditorElementCollection))]
        public EditorElementCollection Editors
        {
            get
            {
                return (EditorElementCollection)this["editors"];
            }
        }
    }
}
