using System;
using System.ComponentModel;
using System.Linq;

namespace Priravo.Bkpo.UI.Controls.Photo
{
    /// <summary>
    /// Порядок свойства в сетке свойств (меньшее - выше)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    /// <summary>
    /// Раскрываемый объект сетки свойств, свойства которого идут по PropertyOrder
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            // OrderBy is stable, so properties without an order keep their declared place among equals.
            string[] names = properties.Cast<PropertyDescriptor>()
                .OrderBy(p => (p.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute)?.Order ?? 0)
                .Select(p => p.Name).ToArray();
            return properties.Sort(names);
        }
    }
}
