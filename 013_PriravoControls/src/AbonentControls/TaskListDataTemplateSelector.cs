/*
 * Picks the item template from the branch type of the shared association, not from the item
 * itself, by looking up a named resource from the container.
 */
using Torsalin.ReferenceCollector;
using System.Windows;
using System.Windows.Controls;

namespace Priravo.Controls.AbonentControls
{
    public class TaskListDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            var assoc = RC.Get<Common.Interfaces.IPriravoAssociation>();
            var branch = assoc.BranchType;
            switch (branch)
            {
                // Bkpo, RepairingRegion and Po share the bkpo template; any other branch falls to
                // the yasen template.
                case Common.Model.PriravoBranchType.Bkpo:
                case Common.Model.PriravoBranchType.RepairingRegion:
                case Common.Model.PriravoBranchType.Po:
                    return element.FindResource("bkpoBtnDataTemplate") as DataTemplate;

                default:
                    return element.FindResource("yasenBtnDataTemplate") as DataTemplate;
            }
        }


    }
}
