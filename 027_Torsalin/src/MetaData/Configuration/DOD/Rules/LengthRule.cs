/*
 * Checks that a string value, after trimming surrounding whitespace, has a length between
 * MinLength and MaxLength, both inclusive, and throws a ValidationException with the configured
 * message otherwise. The target type is stored as an assembly-qualified name and resolved lazily
 * by the PropertyType getter, so the type check also works on deserialized instances.
 */
using System;
using Torsalin.Exceptions;
using Torsalin.Common;

using Torsalin.MetaData.Interfaces;
using System.Runtime.Serialization;
using System.Globalization;

namespace Torsalin.MetaData.Configuration.DOD.Rules
{
	[DataContract]
	[RegisterAsKnownType]
	public class LengthRule : IRule
	{
		#region Private Vars

		private int minLength;
		private int maxLength;

		private string message;

		private Type propertyTypeInternal;
		[DataMember]
		private string propertyTypeName;

		#endregion

		#region Construction

		/// <summary>
		/// Leaves both bounds at zero, so until they are set only an empty or all-whitespace string
		/// passes.
		/// </summary>
		public LengthRule() { }

		public LengthRule(Type propertyType)
		{
			this.PropertyType = propertyType;
		}

		#endregion

		#region Validate

		public void Validate(object value, CultureInfo cultureInfo)
		{
			object myValue = ((string)value).Trim();
			Type type = value.GetType();

			// The value's runtime type must equal PropertyType exactly; a subtype fails here, and
			// so does any value when the rule's type is null.
			if (type != PropertyType)
			{
				throw new ValidationException("Can't Validate value of different type.");
			}
			// With MinLength 2 and MaxLength 5, "  abc " trims to length 3 and passes, while
			// "abcdef" has length 6 and throws.
			if(MinLength>Convert.ToString(value).Trim().Length || MaxLength < Convert.ToString(value).Trim().Length)
			{
				throw new ValidationException(Message);
			}
		}
		#endregion

		#region Clone

		public IRule Clone()
		{
			// The Type is resolved through PropertyType first, so a clone of a deserialized rule
			// carries the same type and name.
			LengthRule rule = new LengthRule(this.PropertyType);
			rule.MinLength = this.MinLength;
			rule.MaxLength = this.MaxLength;
			rule.Message = this.Message;
			return rule;
		}

		#endregion

		#region Properties

		[DataMember]
		public int MinLength
		{
			get { return this.minLength; }
			set { this.minLength = value; }
		}

		[DataMember]
		public int MaxLength
		{
			get { return this.maxLength; }
			set { this.maxLength = value; }
		}

		[DataMember]
		public string Message
		{
			get { return this.message; }
			set { this.message = value; }
		}

		private Type PropertyType
		{
			get
			{
				if ((this.propertyTypeInternal == null) && (String.IsNullOrEmpty(this.propertyTypeName) == false))
					this.propertyTypeInternal = Type.GetType(this.propertyTypeName);

				return this.propertyTypeInternal;
			}

			set
			{
				if (this.propertyTypeInternal != value)
				{
					this.propertyTypeInternal = value;

					this.propertyTypeName =
						ReferenceEquals(value, null) ? null : value.AssemblyQualifiedName;
				}
			}
		}

		#endregion
	}
}
