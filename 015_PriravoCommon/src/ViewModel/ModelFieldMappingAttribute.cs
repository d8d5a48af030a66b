/*
 * Attribute that records a model field name: the constructor stores the given name, and the
 * FieldName property can later replace it.
 */
using System;

namespace Priravo.Common.ViewModel
{
    public class ModelFieldMappingAttribute : Attribute
    {
        string fieldName;

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public ModelFieldMappingAttribute(string FieldName)
        {
            this.FieldName = FieldName;
        }
    }

}
