/*
 * Turns one stack XML element into a Stack holding its raw XML, name, type and orientation. The
 * type and orientation attributes are found by name ignoring case. Their values must match
 * exactly, and absent or unrecognised values leave the defaults Info and Vertical.
 */
using System;
using System.Collections.Generic;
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
    public class StackReader
    {
        
        public IConfiguration Get(XElement element, IUser user, ObjectDefinition dod, ViewDefinition dodView)
        {
            var stack = new Stack {Xml=element.ToString()};
            Imp.Logging.Trace("This is a stack trace");
            Imp.Logging.Debug("This is a stack debug");
            Imp.Logging.Info("This is a stack info");
            // handle default attribute values
            var nametop = element.Attribute("name");
            // A missing name attribute gives an empty string.
            stack.Name = nametop != null ? nametop.Value : "";

            var type = element.Attributes().FirstOrDefault(a => String.Equals(a.Name.LocalName,"type",StringComparison.CurrentCultureIgnoreCase));
            // The default is set before the switch, so a missing attribute (a switch on null) or a
            // lowercase value such as "action" falls through and stays Info.
            stack.StackType = StackType.Info;
            switch (type != null ? type.Value : null)
            {
                case "Info":
                {
                    stack.StackType = StackType.Info;
                    break;
                }
                case "Action":
                {
                    stack.StackType = StackType.Action;
                    break;
                }
                case "Statement":
                {
                    stack.StackType = StackType.Statement;
                    break;
                }
            }

            var orientation = element.Attributes().FirstOrDefault(a => String.Equals(a.Name.LocalName, "Orientation", StringComparison.CurrentCultureIgnoreCase));
            // As with the type, a value such as "horizontal" matches no case and leaves the
            // orientation Vertical.
            stack.StackOrientation = StackOrientation.Vertical;
            switch (orientation != null ? orientation.Value : null)
            {
                case "Vertical":
                {
                    stack.StackOrientation = StackOrientation.Vertical;
                    break;
                }
                case "Horizontal":
                {
                    stack.StackOrientation = StackOrientation.Horizontal;
                    break;
                }
            }

            return stack;
        }
	}
}
