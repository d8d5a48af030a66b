/*
 * Three validation rules check a property value and throw when it is unacceptable. RangeRule tests
 * numeric bounds and decimal places, RequiredRule rejects empty values, and TypeRule checks that
 * the value's runtime type fits a named type. Every rule is a data contract and copies itself with
 * MemberwiseClone. Each rule keeps its property type as a serialized full name plus a cached Type
 * that is resolved on first read.
 */
using System;
using Torsalin.Exceptions;
using System.Linq;
using Torsalin.MetaData.Interfaces;
using System.Runtime.Serialization;
using System.Globalization;
using Torsalin.Common;
using System.ServiceModel;
using System.Reflection;
using Torsalin.MetaData.Configuration.DOD.Rules;

namespace Torsalin.MetaData.Configuration.DOD.Rules
{
    [DataContract]
    [RegisterAsKnownType]
    public class RangeRule : IRule
    {
        /// <summary>
        /// Создать правило диапазона
        /// </summary>
        public RangeRule(Type propertyType)
        {
            PropertyType = propertyType;
        }

        /// <summary>
        /// Создать правило диапазона
        /// </summary>
        public RangeRule()
        {
        }

        #region IRule Members

        public void Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
                return;

            decimal dval;

            // Only byte, short, int, long, decimal, double and float are checked; any other type,
            // such as uint or string, returns without validation. A double or float that is NaN,
            // infinite or beyond decimal's range makes the cast throw OverflowException instead of
            // ValidationException.
            if (value is byte)
                dval = (byte)value;
            else if (value is short)
                dval = (short)value;
            else if (value is int)
                dval = (int)value;
            else if (value is long)
                dval = (long)value;
            else if (value is decimal)
                dval = (decimal)value;
            else if (value is double)
                dval = (decimal)(double)value;
            else if (value is float)
                dval = (decimal)(float)value;
            else
                return;

            // Both bounds are inclusive and each applies only when set: with MinValue 1 and
            // MaxValue 10, the value 10 passes and 10.5 fails. A non-null Message replaces the
            // built-in text; otherwise an unset bound is shown with the fallback text in place of
            // a number.
            if (MinValue.HasValue && dval < MinValue.Value
                || MaxValue.HasValue && dval > MaxValue.Value)
                throw new ValidationException(Message
                   ?? Translation.MessageValueRangeIs.PrepareString((object)MinValue ?? (object)"неограничено", (object)MaxValue ?? (object)"неограничено"));

            // Precision defaults to 0, so a rule whose Precision is never set accepts only whole
            // numbers; a negative value switches this check off.
            int p = Precision;
            if (p >= 0)
            {
                // Rounding to p places leaves the value equal only when it has no nonzero digits
                // beyond p places: with p = 2, 3.140 passes, while 3.145 rounds to 3.14 and fails.
                // The cap of 28 keeps the argument within the range decimal.Round accepts.
                if (decimal.Round(dval, Math.Min(p, 28)) != dval)
                    throw new ValidationException(Message
                        ?? Translation.MessagePrecisionShouldBeLEDigits.PrepareString(p));
            }
        }

        /// <summary>
        /// Shallow copy: the clone shares the cached Type object and the same strings.
        /// </summary>
        public IRule Clone()
        {
            return (IRule)MemberwiseClone();
        }

        /// <summary>
        /// Минимальное допустимое значение
        /// </summary>
        [DataMember]
        public decimal? MinValue { get; set; }

        /// <summary>
        /// Максимальное допустимое значение
        /// </summary>
        [DataMember]
        public decimal? MaxValue { get; set; }

        /// <summary>
        /// Точность округления. 0 - целое значение
        /// </summary>
        [DataMember]
        public int Precision { get; set; }

        [DataMember]
        public string Message { get; set; }

        #endregion



        /// <summary>
        /// Only propertyTypeName is a data member, so after deserialization the getter resolves the
        /// Type from the full name and caches it. A full name without an assembly resolves only for
        /// types in the calling assembly or the core library; otherwise the getter returns null and
        /// retries on every read. The setter needs a non-null Type because it reads FullName.
        /// </summary>
        private Type PropertyType
        {
            get
            {
                if (propertyTypeInternal == null && 
                        propertyTypeName != null
                    )
                    propertyTypeInternal = Type.GetType(propertyTypeName);
                return propertyTypeInternal;
            }
            set {
                propertyTypeInternal = value;
                propertyTypeName = value.FullName;
            }
        }

        // строка, содержащая полное имя типа свойства, к которому применяется данное правило
        [DataMember]
        private string propertyTypeName;
        // внутреннее хранилище типа свойства, к которому применяется данное правило
        private Type propertyTypeInternal;
    }

    /// <summary>
    /// Правило, указывающее на обязательность ввода значения
    /// </summary>
    [DataContract]
    [RegisterAsKnownType]
    public class RequiredRule : IRule
    {
        public RequiredRule()
        {
        }

        public RequiredRule(Type propertyType)
        {
            PropertyType = propertyType;
        }

        #region IRule Members

        public void Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // notNulled is true when the value counts as empty: null, an empty string, or
            // Guid.Empty, the last only when the property type resolves.
            bool notNulled = value == null || "".Equals(value) || PropertyType != null && value is Guid && Guid.Empty.Equals((Guid)value);
            // Whitespace-only strings count as empty only when IsNotEmpty is set; otherwise "  "
            // passes.
            if (!notNulled && IsNotEmpty && value is string)
                notNulled = ((string)value).Trim().Length == 0;

            if (!notNulled)
                return;

            // Unlike the other rules, which fall back only when Message is null, an empty Message
            // here also falls back to the built-in text.
            string message = Message;
            if (string.IsNullOrEmpty(message))
            {
                message = Translation.MessagePropertyValueCannotBeEmpty;
            }
            throw new ValidationException(message);
        }

        public IRule Clone()
        {
            return (IRule)MemberwiseClone();
        }

        /// <summary>
        /// Считать строку, состоящую только из пробелов, пустой
        /// </summary>
        /// <example>
        /// [Required(IsNotEmpty=true)]
        /// </example>
        [DataMember]
        public bool IsNotEmpty { get; set; }

        /// <summary>
        /// Текст сообщения об ошибке
        /// </summary>
        /// <example>
        /// [Required(Message="Не заполнено отделение")]
        /// </example>
        [DataMember]
        public string Message { get; set; }

        #endregion



        private Type PropertyType
        {
            get
            {
                if (propertyTypeInternal == null && 
                    propertyTypeName != null
                    )
                    propertyTypeInternal = Type.GetType(propertyTypeName);
                return propertyTypeInternal;
            }
            set
            {
                propertyTypeInternal = value;
                propertyTypeName = value.FullName;
            }
        }

        // строка, содержащая полное имя типа свойства, к которому применяется данное правило
        [DataMember]
        private string propertyTypeName;
        // внутреннее хранилище типа свойства, к которому применяется данное правило
        private Type propertyTypeInternal;
    }

    /// <summary>
    /// Правило, указывающее, является ли значение определенного типа
    /// </summary>
    [DataContract]
    [RegisterAsKnownType]
    public class TypeRule : IRule
    {
        /// <summary>
        /// Создать правило типа
        /// </summary>
        public TypeRule(Type propertyType)
        {
            PropertyType = propertyType;
        }
        #region IRule Members

        public void Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value == null)
                return;

            // The target type is resolved from Value on every call rather than cached, and it is
            // compared with the value's exact runtime type.
            Type type = Type.GetType(Value);
            bool assignable = TypeHelper.IsAssignableFrom(type, value.GetType());

            if (assignable)
                return;

            // Failure throws ApplicationException rather than ValidationException, so a caller
            // catching only ValidationException will not catch it.
            throw new ApplicationException(Message 
                ?? Translation.MessagePropertyValueCannotBeA.PrepareString(Value));
        }

        public IRule Clone()
        {
            return (IRule)MemberwiseClone();
        }

        /// <summary>
        /// Имя типа, которому должно соответствовать значение
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Текст сообщения об ошибке
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        #endregion



        private Type PropertyType
        {
            get
            {
                if (propertyTypeInternal == null && 
                    propertyTypeName != null
                    )
                    propertyTypeInternal = Type.GetType(propertyTypeName);
                return propertyTypeInternal;
            }
            set
            {
                propertyTypeInternal = value;
                propertyTypeName = value.FullName;
            }
        }

        // строка, содержащая полное имя типа свойства, к которому применяется данное правило
        [DataMember]
        private string propertyTypeName;
        // внутреннее хранилище типа свойства, к которому применяется данное правило
        private Type propertyTypeInternal;
    }
}
