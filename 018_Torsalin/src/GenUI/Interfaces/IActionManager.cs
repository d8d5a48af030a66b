using System;
using System.Collections;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.GenUI.Interfaces;

public interface IActionManager
{
    /// <summary>
    /// Executors are looked up by action name; call Exists first if a name may already be
    /// registered.
    /// </summary>
    void Register(string actionName, IActionExecutor executor);
    void Unregister(string actionName);
    bool Exists(string actionName);
    /// <summary>
    /// Выполняет заданное действие
    /// </summary>
    void Execute(IActionUnit action);

    /// <summary>
    /// The callback receives the affected objects and a success flag.
    /// </summary>
    void Execute(ActionDefinition actionDefinition, IList selectedObjects, object sender, IConfiguration senderConfig, Action<IList, bool> callBack);
}
