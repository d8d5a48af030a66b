/*
 * Supplies property lists to a property grid through two TypeConverters. PropertyGridFilter passes
 * an object's properties through unchanged, apart from the grid's attribute filter.
 * PropertySorter, an expandable converter, reorders them by the number in each
 * PropertyOrderAttribute and breaks ties by name, using PropertyOrderPair as the sort key.
 */
using System;
using System.Collections;
using System.Linq;
using System.ComponentModel;


namespace Data.Gis.Model.Style
{
    public class PropertyGridFilter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // TypeDescriptor uses the attributes array as a filter, so only properties carrying
            // matching attributes come back.
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }



    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            //Get properties in default order
            PropertyDescriptorCollection defaultOrder = TypeDescriptor.GetProperties(value, attributes);

            //Sort to requested order
            ArrayList orderArray = new ArrayList();
            foreach (PropertyDescriptor item in defaultOrder)
            {
                //If the property has the PropertyOrderAttribute, use the order index specified by the attribute
                //Otherwise (attribute not found) use 0 as the order (alphabetical order used for same order indices)
                PropertyOrderAttribute attribute = item.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
                if (attribute != null)
                    orderArray.Add(new PropertyOrderPair(item.Name, attribute.Order));
                else
                    orderArray.Add(new PropertyOrderPair(item.Name, 0));
            }
            // ArrayList.Sort relies on PropertyOrderPair.CompareTo; e.g. pairs (B, 11), (C, 40),
            // (A, 11) come out as A, B, C.
            orderArray.Sort();

            ArrayList orderedNames = new ArrayList();
            foreach (PropertyOrderPair pair in orderArray)
            {
                orderedNames.Add(pair.Name);
            }

            // Sorting by the array of names returns a new collection in that order.
            return defaultOrder.Sort((string[])orderedNames.ToArray(typeof(string)));
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int _order;

        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }



    public class PropertyOrderPair : IComparable
    {
        private int _order;
        private string _name;

        public string Name
        {
            get { return _name; }
        }

        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        public int CompareTo(object obj)
        {
            // The lower order comes first; equal orders fall back to String.Compare, which is
            // culture-sensitive, and an argument that is not a PropertyOrderPair makes the cast
            // throw.
            int otherOrder = ((PropertyOrderPair)obj)._order;
            if (otherOrder == _order)
            {
                //Alphabetical
                string otherName = ((PropertyOrderPair)obj)._name;
                return String.Compare(_name, otherName);
            }
            else if (otherOrder > _order)
            {
                //This one happens first
                return -1;
            }
            else
            {
                //Other one happens first
                return 1;
            }
        }
    }


    

}
