using System.Reflection;

namespace Torsalin.UI.WPF.Converters
{
    /// <summary>
    /// Reads a value along a dotted property path ("Owner.Name").
    /// </summary>
    public static class PropertyPathHelper
    {
        /// <summary>
        /// The value at the end of the path; null once a step is null or names no property.
        /// An empty path gives the object itself.
        /// </summary>
        public static object GetPropertyValue(object source, string path)
        {
            if (string.IsNullOrEmpty(path))
                return source;
            object current = source;
            foreach (var name in path.Split('.'))
            {
                if (current == null)
                    return null;
                PropertyInfo property = current.GetType().GetProperty(name);
                if (property == null)
                    return null;
                current = property.GetValue(current, null);
            }
            return current;
        }
    }
}
