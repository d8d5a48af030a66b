/*
 * Detail view model for temporary fires; it only sets RelationName to "TempFiresDetail" and leaves
 * everything else to XceedViewModelBase.
 */
namespace Priravo.Controls.TempFireControls
{

    using Torsalin.UI.MVVM;
    using Data.Galretia.Model.Old;
    using Torsalin.ReferenceCollector;
    using Torsalin.Interfaces.Logging;
    using Torsalin.UI.WPF;
    using Torsalin.Exceptions;

    public class TempFireDetailViewModel : XceedViewModelBase
    {
        public TempFireDetailViewModel()
        {
            RelationName = "TempFiresDetail";
        }
    }
}
