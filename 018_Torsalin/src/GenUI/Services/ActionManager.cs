using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Torsalin.Common.Querying;
using Torsalin.GenUI.Interfaces;

namespace Torsalin.GenUI.Services
{
    /// <summary>
    /// Class to manage executing actions
    /// </summary>
    public class ActionManager : IActionManager
    {
        /// <summary>
        /// Maps action names to executors for registration lookups.
        /// </summary>
        private Dictionary<string, IActionExecutor> executors = new Dictionary<string, IActionExecutor>();

        /// <summary>
        /// The server reports that the screens print ("generateServerReport") go through the
        /// report manager.
        /// </summary>
        public ActionManager()
        {
            Register("generateServerReport", new ReportManager());
        }

        /// <summary>
        /// Registration of new execution action
        /// </summary>
        /// <param name="actionName">Action name</param>
        /// <param name="executor">Action executor</param>
        public void Register(string actionName, IActionExecutor executor)
        {
            // A later registration under the same name replaces the earlier executor.
            executors[actionName] = executor;
        }

        /// <summary>
        /// Removing executing action
        /// </summary>
        /// <param name="actionName">Action name</param>
        public void Unregister(string actionName)
        {
            executors.Remove(actionName);
        }

        /// <summary>
        /// Checking if action was registered
        /// </summary>
        /// <param name="actionName">Action name</param>
        public bool Exists(string actionName)
        {
            return executors.ContainsKey(actionName);
        }

        /// <summary>
        /// Executing action
        /// </summary>
        /// <param name="action">Action unit</param>
        public void Execute(IActionUnit action)
        {
            // An action nobody registered an executor for is not executed.
            IActionExecutor executor;
            if (executors.TryGetValue(action.Name, out executor))
                executor.Execute(action);
        }

        /// <summary>
        /// Builds one action unit per selected EntityStateEntry and executes it; entries of other
        /// types are skipped. An empty list executes nothing, and callBack is never called here.
        /// </summary>
        public void Execute(Torsalin.MetaData.Configuration.ActionDefinition actionDefinition, System.Collections.IList selectedObjects, object sender, Torsalin.MetaData.Interfaces.IConfiguration senderConfig, Action<IList,bool> callBack)
        {
            ActionUnitFabrica fabrica = new ActionUnitFabrica();
            foreach (var item in selectedObjects)
            {
                if(item is EntityStateEntry)
                {
                    EntityStateEntry entry = item as EntityStateEntry;
                    // The sender and its configuration go to the factory unchanged for every
                    // entry.
                    var actionUnit = fabrica.CreateActionUnit(actionDefinition, entry, sender, senderConfig);
                    Execute((IActionUnit)actionUnit);
                }
            }
        }
    }
}
