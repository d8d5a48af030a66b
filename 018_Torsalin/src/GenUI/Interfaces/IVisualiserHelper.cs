using System;

namespace Torsalin.GenUI.Interfaces;

public interface IVisualiserHelper
{
    DateTime GetDate();
    DateTime GetDateAddYear(int add);
    DateTime GetDateAddMonth(int add);
    /// <summary>
    /// Takes a double, so fractional days such as 0.5 are allowed.
    /// </summary>
    DateTime GetDateAddDay(double add);
    DateTime GetDateAddHour(double add);

    int GetYear();
    int GetYearAddYear(int add);

    DateTime GetDateBeginMonth();
    DateTime GetDateEndMonth();
    /// <summary>
    /// Returned as a string, not a number.
    /// </summary>
    string GetNumberCurrentMonth();
}
