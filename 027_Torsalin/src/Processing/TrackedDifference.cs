using System.Collections.Generic;
using System.Linq;

namespace Torsalin.Processing
{
    /// <summary>
    /// Differences of an object against the original values recorded by its change tracker.
    /// Carries only the members callers use while the reflection chain (ObjectDifference.cs,
    /// SinglePropertyDifference.cs, PropertyChangeBase.cs) is another version and stays out.
    /// </summary>
    public class ObjectDifference
    {
        public IList<SinglePropertyDifference> PropertiesChange { get; private set; }

        /// <summary>
        /// One change for each recorded original value that differs from the property's current
        /// value; keys with no readable property of that name are skipped.
        /// </summary>
        public static ObjectDifference FromOriginalValues(object current, IDictionary<string, object> originalValues)
        {
            var changes = new List<SinglePropertyDifference>();
            foreach (var original in originalValues)
            {
                var property = current.GetType().GetProperty(original.Key);
                if (property == null || !property.CanRead)
                    continue;
                var value = property.GetValue(current, null);
                if (!Equals(original.Value, value))
                    changes.Add(new SinglePropertyDifference { PropertyName = original.Key, OldValue = original.Value, NewValue = value });
            }
            return new ObjectDifference { PropertiesChange = changes };
        }

        public override string ToString()
        {
            return string.Join(System.Environment.NewLine, PropertiesChange.Select(x => "Property '" + x.PropertyName + "' differs. [" + x + "]"));
        }
    }

    /// <summary>
    /// One changed property: "&lt;propertyname&gt;: &lt;old_value&gt; &lt;=&gt; &lt;new_value&gt;".
    /// </summary>
    public class SinglePropertyDifference
    {
        public string PropertyName { get; internal set; }
        public object OldValue { get; internal set; }
        public object NewValue { get; internal set; }

        public override string ToString()
        {
            return PropertyName + ": " + OldValue + " <=> " + NewValue;
        }
    }
}
