/*
 * Exception that carries a list of validation error records. Its Message appends a "Validation
 * errors:" header and one formatted entry per record to the base message, and serialization stores
 * the list under the ValidationErrors key.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Torsalin.Exceptions;

namespace Torsalin.Exceptions
{
	[Serializable]
	public partial class FormattedDbEntityValidationException : Exception
	{
		private readonly List<ValidationErrorInfo> validationErrors;

		public List<ValidationErrorInfo> ValidationErrors
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return validationErrors; }
		}
        
		public override string Message
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The text is rebuilt by concatenation on every read, so it always reflects the
				// list's current contents.
				string baseMessage = base.Message + System.Environment.NewLine;
				string errorMessage = string.Format("Validation errors:{0}", System.Environment.NewLine);

                foreach (var info in validationErrors)
				{
                    errorMessage += formatinfo(info);
				}

				return baseMessage + errorMessage;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ValidationErrors", validationErrors);
			base.GetObjectData(info, context);
		}
	}
}
