namespace Torsalin.GenUI.Interfaces;

public interface IActionExecutor
{
    /// <summary>
    /// Runs one action that the manager has routed to this executor under the action's name.
    /// </summary>
    void Execute(IActionUnit action);
}
