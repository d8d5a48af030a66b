/*
 * Holds the per-property differences of one compared object as a list of PropertyChangeBase
 * entries, and those entries may themselves be nested object or collection differences. ToString
 * and UIPropertyName read only the entries that have a UI name and a configuration marked visible.
 * ExcludeFields marks entries invisible, so it changes what both of them report.
 */
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Torsalin.Processing
{
    /// <summary>
    /// DTO Class holding differences in two objects 
    /// </summary>
    public class ObjectDifference : SinglePropertyDifference
    {
        IList<PropertyChangeBase> propertiesChange;

        public ObjectDifference()
        {
        }

        public IList<PropertyChangeBase> PropertiesChange
        {
            get { return propertiesChange; }
            private set { propertiesChange = value; }
        }

        public override string ToString()
        {
            return string.Join(System.Environment.NewLine, this.PropertiesChange.Where(x => x.UIPropertyName != null && x.ProperyConfiguration != null && x.ProperyConfiguration.UIVisible == true).Select(x => "Property '" + x.UIPropertyName + "' differs. [" + x.ToString() + "]"));
        }

        /// <summary>
        /// The clause says which entries to keep. Every entry for which it returns false is hidden,
        /// including this object itself, and the walk continues down through nested
        /// ObjectDifference entries and the ModifiedObjects of collection entries.
        /// </summary>
        public void ExcludeFields(Expression<Func<PropertyChangeBase, bool>> clause)
        {
            Func<PropertyChangeBase, bool> predicate = clause.Compile();

            Action<PropertyChangeBase> hide = (x) =>
            {
                if (x.ProperyConfiguration == null)
                {
                    // This assignment goes through the property setter, which may set UIVisible
                    // from the cached view definitions, so the next line forces the flag back to
                    // false regardless.
                    x.ProperyConfiguration = new UISimpleConfiguration();
                }
                x.ProperyConfiguration.UIVisible = false;
            };

            // The variable is declared as null first so that the lambda can refer to itself and
            // recurse.
            Action<ObjectDifference> prune = null;
            prune = (node) =>
            {
                foreach (var propertyChange in node.PropertiesChange)
                {
                    if (!predicate(propertyChange))
                    {
                        hide(propertyChange);
                    }

                    var objectChange = propertyChange as ObjectDifference;
                    if (objectChange != null)
                    {
                        prune(objectChange);
                    }

                    var collectionChange = propertyChange as CollectionPropertyDifference;
                    if (collectionChange != null)
                    {
                        foreach (var collObj in collectionChange.ModifiedObjects)
                        {
                            prune(collObj);
                        }
                    }
                }
            };

            if (!predicate(this))
            {
                hide(this);
            }
            prune(this);
        }

        public override string UIPropertyName
        {
            get
            {
                return this.PropertiesChange.FirstOrDefault(x => x.UIPropertyName != null && x.ProperyConfiguration != null && x.ProperyConfiguration.UIVisible == true)?.UIPropertyName;
            }
        }
    }
}
