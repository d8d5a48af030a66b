using System.Collections.Generic;

namespace Torsalin.Exceptions
{
	public partial class FormattedDbEntityValidationException
	{
		public FormattedDbEntityValidationException(string message, List<ValidationErrorInfo> validationErrors)
			: base(message)
		{
			this.validationErrors = validationErrors;
		}

		/// <summary>
		/// One line per error: object.property = 'value': message.
		/// </summary>
		private static string formatinfo(ValidationErrorInfo info)
		{
			return string.Format("{0}.{1} = '{2}': {3}{4}", info.ObjectName, info.NativePropertyName, info.PropertyValueString, info.Message, System.Environment.NewLine);
		}
	}
}
