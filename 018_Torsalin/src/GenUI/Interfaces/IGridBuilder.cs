using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Configuration.Card;
using Torsalin.MetaData.Configuration.Grid;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.GenUI.Interfaces;

public interface IGridBuilder
{
    /// <summary>
    /// Each call builds a new grid from the definition.
    /// </summary>
    IGenUIGrid Build(GridDefinition gridConfig);
}

public interface IGenUIGrid
{
    IClientContext CurContext { get; }
    GridDefinition GridConfig { get; }
    DataGrid Grid { get; }
    ToolBarPanel ToolBar { get; }
    Dictionary<string, FilterDescriptor> UIFilterDescriptors { get; }
    Dictionary<string, IClientMethod> Actions { get; }
    Dictionary<string, CommandBinding> MyCommandBindings { get; }
    List<GridCommand> Commands { get; }

    ResourceDictionary FrameworkElementResources { get; }

    /// <summary>
    /// The delay lets several refresh requests in a row be merged into one; 0 refreshes at once.
    /// </summary>
    void Renovate(double delay = 0D);
    void ExecuteCommand(GridCommand command);
}
