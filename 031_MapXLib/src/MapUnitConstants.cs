/*
 * Names the distance units the control accepts as 32-bit integers. The values must match the COM
 * side exactly.
 */
using System;
using System.Runtime.InteropServices;
namespace MapXLib
{
	[Guid("E200EE62-E52B-11CF-8796-00AA00B7EF73")]
	public enum MapUnitConstants
	{
		miUnitMile = 0,
		miUnitKilometer = 1,
		miUnitInch = 2,
		miUnitFoot = 3,
		miUnitYard = 4,
		miUnitMillimeter = 5,
		miUnitCentimeter = 6,
		miUnitMeter = 7,
		miUnitSurveyFoot = 8,
		miUnitNauticalMile = 9,
		miUnitTwip = 10,
		miUnitPoint = 11,
		miUnitPica = 12,
		miUnitDegree = 13,
		/// <summary>
		/// The numbering jumps from 13 to 30 here, so a plain range check such as value &lt;= 13
		/// would reject these three members.
		/// </summary>
		miUnitLink = 30,
		miUnitChain = 31,
		miUnitRod = 32,
	}
}
