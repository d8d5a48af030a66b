/*
 * Names the units for paper measurements. Every member has the same number as its counterpart in
 * MapUnitConstants.
 */
using System;
using System.Runtime.InteropServices;
namespace MapXLib
{
	[Guid("E200EE63-E52B-11CF-8796-00AA00B7EF73")]
	public enum PaperUnitConstants
	{
		miPaperUnitMile = 0,
		miPaperUnitKilometer = 1,
		miPaperUnitInch = 2,
		miPaperUnitFoot = 3,
		miPaperUnitYard = 4,
		miPaperUnitMillimeter = 5,
		miPaperUnitCentimeter = 6,
		miPaperUnitMeter = 7,
		miPaperUnitSurveyFoot = 8,
		miPaperUnitNauticalMile = 9,
		miPaperUnitTwip = 10,
		miPaperUnitPoint = 11,
		miPaperUnitPica = 12,
		miPaperUnitDegree = 13,
		/// <summary>
		/// As in MapUnitConstants, the values skip from 13 to 30.
		/// </summary>
		miPaperUnitLink = 30,
		miPaperUnitChain = 31,
		miPaperUnitRod = 32,
	}
}
