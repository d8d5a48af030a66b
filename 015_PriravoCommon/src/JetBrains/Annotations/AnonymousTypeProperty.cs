/*
 * Defines two flag enums whose members combine with bitwise OR, so one value can carry several
 * kinds at once.
 */
using System;

namespace JetBrains.Annotations
{
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Equals 1 | 2 | 4 = 7, so a test such as (Default &amp; Assign) != 0 is true, while
		/// InstantiatedNoFixedConstructorSignature (8) is not part of Default.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

		/// <summary>
		/// Элемент использовали либо он общедоступный.
		/// </summary>
		Access = 1,

		Assign = 2,

		InstantiatedWithFixedConstructorSignature = 4,

		InstantiatedNoFixedConstructorSignature = 8,
	}

	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = Itself,
		Itself = 1,
		Members = 2,

		WithMembers = Itself | Members
	}
}
