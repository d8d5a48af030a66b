using Torsalin.MetaData.Configuration.Report;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Интерфейс для описания ReportSetup.
/// </summary>
public interface IReportSetup
{
    /// <summary>
    /// The configuration this setup was built from.
    /// </summary>
    ReportDefinition ReportDefinition { get; }
}

public interface IReportSetupBuilder
{
    /// <summary>
    /// Построить интерфейсную реализацию ReportSetup.
    /// </summary>
    /// <param name="reportDefinition">Конфигурация ReportSetup.</param>
    IReportSetup Build(ReportDefinition reportDefinition);
}
