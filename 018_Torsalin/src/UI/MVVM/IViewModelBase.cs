/*
 * View model contract that adds property-change notification and a design-mode flag.
 */
using System.ComponentModel;

namespace Torsalin.UI.MVVM
{
    public interface IViewModelBase : INotifyPropertyChanged
    {
        bool IsInDesignMode { get; }
    }
}
