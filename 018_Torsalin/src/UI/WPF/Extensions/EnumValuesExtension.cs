/*
 * Supplies, from XAML, a dictionary that maps each distinct value of an enum type to the text
 * EnumHelper.GetEnumDescription gives for it. The type and the flag come from the constructors or
 * are set as properties. The ConstructorArgument attributes tie each property to the constructor
 * parameter of that name, so the extension can be written back to XAML. ProvideValue checks the
 * type and then builds a new dictionary on every call.
 */
#region Include Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Collections.Generic;

#endregion

namespace Torsalin.UI.WPF.Extensions
{
    #region Class EnumValuesExtension : MarkupExtension

    /// <summary>
    /// Declares the result type for XAML tools. It matches the dictionary that ProvideValue
    /// returns.
    /// </summary>
    [MarkupExtensionReturnType(typeof(Dictionary<object, string>))]
    public class EnumValuesExtension : MarkupExtension
    {
        #region Constructors

        public EnumValuesExtension() { }

        public EnumValuesExtension(Type enumType)
        {
            this.EnumType = enumType;
        }

        public EnumValuesExtension(Type enumType, bool descriptionOnly)
        {
            this.EnumType = enumType;
            this.DescriptionOnly = descriptionOnly;
        }

        #endregion

        #region Fields

        private Type enumType;

        private bool descriptionOnly;

        #endregion

        #region Properties

        /// <summary>
        /// The type of the enum whose values are required
        /// </summary>
        [ConstructorArgument("enumType")]
        public Type EnumType
        {
            get
            {
                return this.enumType;
            }

            set
            {
                this.enumType = value;
            }
        }

        [ConstructorArgument("descriptionOnly")]
        public bool DescriptionOnly
        {
            get { return descriptionOnly; }
            set { descriptionOnly = value; }
        }

        #endregion

        #region Methods

        #region Public

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A missing or non-enum type fails while the XAML is being processed, with an
            // ArgumentException that carries an empty message.
            if (this.enumType == null || !this.enumType.IsEnum)
            {
                throw new ArgumentException("");
            }

            // The keys are the boxed enum values themselves. For example, an enum with A = 0, B =
            // 1 and C = 1 yields two entries, one for 0 and one for 1.
            var d = new Dictionary<object, string>();
            // Enum.GetValues also returns aliases that share a number, so a value already
            // present is skipped.
            foreach (object em in Enum.GetValues(this.enumType))
            {
                if (d.ContainsKey(em))
                    continue;
                if (!descriptionOnly)
                    d.Add(em, Torsalin.Enums.EnumHelper.GetEnumDescription(em));
                else
                    d.Add(em, Torsalin.Enums.EnumHelper.GetEnumDescription(em));
            }
            return d;
        }

        #endregion

        #endregion
    }

    #endregion
}
