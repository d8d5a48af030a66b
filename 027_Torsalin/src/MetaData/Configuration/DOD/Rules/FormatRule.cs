/*
 * Checks a string value against a regular expression mask and throws a ValidationException
 * carrying the configured message when the value does not match. The rule keeps its target type
 * both as a Type and as an assembly-qualified name. Only the name is a data member, so after
 * deserialization the PropertyType getter rebuilds the Type from the name on first use.
 */
using System;
using Torsalin.Exceptions;
using Torsalin.Common;

using Torsalin.MetaData.Interfaces;
using System.Runtime.Serialization;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Torsalin.MetaData.Configuration.DOD.Rules
{
	[DataContract]
	[RegisterAsKnownType]
	public class FormatRule : IRule
	{
		#region Private Vars

		private string mask;
		private string message;

		[IgnoreDataMember]
		private Type propertyTypeInternal;
		[DataMember]
		private string propertyTypeName;

		#endregion

		#region Construction

		public FormatRule(Type propertyType)
		{
			this.PropertyType = propertyType;
		}

		#endregion

		#region Validate

		public void Validate(object value, CultureInfo cultureInfo)
		{
			string val = (string)value;
			Type type = value.GetType();

			if (type != PropertyType)
			{
				throw new ValidationException("Can't Validate value of different type.");
			}

			// An empty string passes without the mask being applied.
			if (string.IsNullOrEmpty(val) == false)
			{
				Regex regex = new Regex(Mask);
				// Match succeeds if the pattern occurs anywhere in the value unless the mask is
				// anchored with ^ and $, so a mask of "[0-9]" accepts "a1b".
				Match match = regex.Match(val);

				if (!match.Success)
				{
					throw new ValidationException(Message);
				}
			}
		}
		#endregion

		#region Clone

		public IRule Clone()
		{
			FormatRule rule = new FormatRule(this.PropertyType);
			rule.Mask = this.Mask;
			rule.Message = this.Message;
			return rule;
		}

		#endregion

		#region Properties

		[DataMember]
		public string Mask
		{
            get { return this.mask; }
			set { this.mask = value; }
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
				// Only a real change rewrites the name, which keeps both fields in step; setting
				// null clears the name as well.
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
