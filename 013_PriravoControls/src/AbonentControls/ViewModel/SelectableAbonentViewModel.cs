using Data.Linking.Model.Old;

namespace Priravo.Controls.AbonentControls.ViewModel
{
    /// <summary>
    /// A subscriber node of the selectable subscriber tree: it stands in the parent's C_Abonent1
    /// in place of the entity it wraps, and its check box marks the entity as chosen.
    /// </summary>
    public class SelectableAbonentViewModel : Abonent
    {
        public SelectableAbonentViewModel(Abonent value)
        {
            Value = value;
        }

        public Abonent Value { get; private set; }

        public bool IsSelected { get; set; }

        /// <summary>The tree goes down through the wrapped entity's children.</summary>
        public new TrackableCollection<Abonent> C_Abonent1
        {
            get { return Value.C_Abonent1; }
        }

        public override string ToString()
        {
            return Value.cName;
        }
    }
}
