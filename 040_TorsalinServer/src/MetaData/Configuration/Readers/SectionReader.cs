/*
 * Turns one section XML element into a Section configuration. The Section keeps the raw XML, the
 * name attribute and the Label child's text and locked flag. Each Actions child is parsed through
 * ActionsReader, and its watchers are added to the section unless a watcher with the same Method
 * is already there. Each ItemList child is parsed through ItemListReader and stored on the
 * section.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.Svc.Impl;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    public class SectionReader
    {
        private readonly StyleReader sr = new StyleReader();
        private readonly ActionsReader actionsReader=new ActionsReader();
        private readonly StackReader stackReader=new StackReader();
        private readonly ItemListReader itemListReader=new ItemListReader();

        public IConfiguration Get(XElement element, IUser user, ObjectDefinition dod, ViewDefinition dodView)
        {
            var section = new Section();
            section.Xml = element.ToString();
            Imp.Logging.Trace("This is a section trace");
            Imp.Logging.Debug("This is a section debug");
            Imp.Logging.Info("This is a section info");
            // elements names for this section
            var labelName = "Label";

            // attributes names for this section
            var labelLockedName = "locked";
            
            // assign names
            var nametop = element.Attribute("name");
            // A missing name attribute gives an empty string rather than null.
            section.Name = nametop != null ? nametop.Value : "";

            var label = element.Elements().FirstOrDefault(x => string.Equals(x.Name.LocalName, labelName, StringComparison.OrdinalIgnoreCase));
            // The locked attribute is looked up, ignoring case, only when a Label child exists.
            var labeLockedAttr = label != null ? label.Attributes().FirstOrDefault(x => string.Equals(x.Name.LocalName, labelLockedName, StringComparison.OrdinalIgnoreCase)) : null;
            section.AsLabel.Text = label == null ? null : label.Value;
            section.Label.Text = label == null ? null : label.Value;
            // Convert.ToBoolean accepts "true" or "false" in any case and throws FormatException
            // for other text. Without the attribute, both AsLabel and Label stay unlocked.
            section.AsLabel.Locked = labeLockedAttr == null ? false : Convert.ToBoolean(labeLockedAttr.Value);
            section.Label.Locked = labeLockedAttr == null ? false : Convert.ToBoolean(labeLockedAttr.Value);

            // if we have actions to apply to the whole section, we wants to double check that the
            // section has watchers defined and if not attach them to children
            var actions = element.Elements().Where(x => string.Equals(x.Name.LocalName, "Actions", StringComparison.OrdinalIgnoreCase));
            foreach (var action in actions)
            {
                // The style comes from the parent element's first attribute value, with "Filter"
                // replaced by the ViewStyleFilter constant. This needs a parent element with at
                // least one attribute, and it runs once per Actions child.
                section.ItemList.Style = element.Parent.FirstAttribute.Value == "Filter" ? Constants.Define("ViewStyleFilter") : element.Parent.FirstAttribute.Value;
                var actionsConfig = actionsReader.Get(action, user, dod, dodView) as ActionDefinitions;
                // A result that is not ActionDefinitions is skipped.
                if (actionsConfig == null) continue;
                var watchers = actionsConfig.Actions.Where(x => x.Watcher != null);
                // A watcher is added only when its Method is not already present, so duplicates
                // across several Actions elements collapse to the first one seen.
                watchers.Select(x => x.Watcher).Where(x => section.Watchers.All(y => y.Method != x.Method)).ForEach(section.Watchers.Add);
            }

            // check to see if there are any itemlists, and if so send them on their way
            var itemLists = element.Elements().Where(x => string.Equals(x.Name.LocalName, "ItemList", StringComparison.OrdinalIgnoreCase));
            foreach (var itemList in itemLists)
            {
                // Each ItemList child overwrites section.ItemList, so only the last one's result
                // remains. A result that is not an ItemList sets the property to null.
                section.ItemList = itemListReader.Get(itemList, user, dod, dodView) as ItemList;
            }
            return section;
        }
    }
}
