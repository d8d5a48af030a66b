/*
 * Area units as integer codes, the type read and written by the map's AreaUnit property, tagged
 * with a GUID matching its type-library entry. Codes run 14 to 29 and 33 to 37; 30 through 32 are
 * unassigned, so casting those yields an unnamed value.
 */
using System;
using System.Runtime.InteropServices;

namespace MapXLib
{
    [Guid("B16E22E0-9921-11D0-8796-00AA00B7EF73")]
    public enum AreaUnitConstants
    {
        miUnitSquareMile = 14,
        miUnitSquareKilometer = 15,
        miUnitSquareInch = 16,
        miUnitSquareFoot = 17,
        miUnitSquareYard = 18,
        miUnitSquareMillimeter = 19,
        miUnitSquareCentimeter = 20,
        miUnitSquareMeter = 21,
        miUnitSquareSurveyFoot = 22,
        miUnitSquareNauticalMile = 23,
        miUnitSquareTwip = 24,
        miUnitSquarePoint = 25,
        miUnitSquarePica = 26,
        miUnitSquareDegree = 27,
        miUnitAcre = 28,
        miUnitHectare = 29,
        miUnitSquareLink = 33,
        miUnitSquareChain = 34,
        miUnitSquareRod = 35,
        miUnitPerch = 36,
        miUnitRood = 37,
    }
}
