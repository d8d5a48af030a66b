/*
 * Builds and combines validation rules for object-definition properties. The private parse helpers
 * each read named attributes from one rule node. For range and length rules they convert the text
 * to a target type before building the rule. checkRule looks up a rule's property on the
 * configured ObjectDefinition. MergeRules joins two rule lists so that existing rules keep
 * priority by type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.DOD.Rules;
using Torsalin.MetaData.Interfaces;
using Torsalin.Svc.Impl;

namespace Torsalin.Server.MetaData.Configuration.Readers
{
    internal class RulesReader
    {
        /// <summary>
        /// Returns true when no ObjectDefinition is configured at all. Returns false when the rule
        /// names a property the definition lacks. Otherwise it accepts the five listed rule types
        /// and rejects any other type.
        /// </summary>
        private bool checkRule(IRule rul)
        {
            var p = Imp.MetaData.GetConfiguration<ObjectDefinition>();
            if (p == null) return true;
            // The name match ignores case, so a rule for "name" finds a property called "Name".
            var prop = p.Properties.FirstOrDefault(x => string.Equals(x.Name, rul.Property, StringComparison.OrdinalIgnoreCase));
            if (prop == null) return false;
            switch (rul.Type)
            {
                case RuleType.Required:
                {
                    return true;
                }
                case RuleType.Formatted:
                {
                    return true;
                }
                case RuleType.Range:
                {
                    return true;
                }
                case RuleType.Length:
                {
                    return true;
                }
                case RuleType.Type:
                {
                    return true;
                }
                default:
                {
                    return false;
                }
            }
        }

        public List<IRule> GetRuleList(XElement propNode, ref ObjectDefinitionProperty dodProp)
        {
            return null;
        }

        public IList<IRule> MergeRules(IList<IRule> newRules, IList<IRule> oldRules)
        {
            // A null list on either side means there is nothing to merge, so the other list is
            // returned as the same instance.
            if (oldRules == null) return newRules;
            if (newRules == null) return oldRules;
            // Keeps every old rule and adds only new rules whose Type no old rule has. For
            // example, old {Required, Range} plus new {Range, Length} gives {Required, Range,
            // Length}, keeping the old Range. Two new rules of the same unseen type are both
            // added.
            return oldRules.Concat(newRules.Where(y => !oldRules.Any(x => x.Type ==y.Type))).ToList();
        }

        private RangeRule parseRangeRule(XElement node, Type checkType)
        {
            // Convert.ChangeType parses with the current culture, so number formats in the XML
            // must match the server culture. A missing Minimum or Maximum attribute throws
            // NullReferenceException when .Value is read.
            var min = Convert.ChangeType(node.Attribute("Minimum").Value, checkType, CultureInfo.CurrentCulture);
            var max = Convert.ChangeType(node.Attribute("Maximum").Value, checkType, CultureInfo.CurrentCulture);
            var rule = new RangeRule(min, max);
            return rule;
        }

        private LengthRule parseLengthRule(XElement node, Type checkType)
        {
            // Uses the same conversion as the range rule, but reads MinimumLength and
            // MaximumLength.
            var min = Convert.ChangeType(node.Attribute("MinimumLength").Value, checkType, CultureInfo.CurrentCulture);
            var max = Convert.ChangeType(node.Attribute("MaximumLength").Value, checkType, CultureInfo.CurrentCulture);
            var rule = new LengthRule(min, max);
            return rule;
        }

        private FormatRule parseFormatRule(XElement node, Type checkType)
        {
            var format = node.Attribute("Format").Value;
            var rule = new FormatRule(format);
            return rule;
        }

        private RequiredRule parseRequiredRule(XElement node, Type checkType)
        {
            RequiredRule rule;
            if (node.Attribute("AllowEmptyStrings") != null)
                rule = new RequiredRule();
            else
                rule = new RequiredRule();
            return rule;
        }

        private TypeRule parseTypeRule(XElement node, Type checkType)
        {
            // Stores only the supplied type; the node's attributes are not read.
            var rule = new TypeRule(checkType);
            return rule;
        }
    }
}
