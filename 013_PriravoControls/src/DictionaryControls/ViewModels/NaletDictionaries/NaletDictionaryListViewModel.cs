using Priravo.Common.Interfaces;
using Data.Galretia.Model.Old;
using Torsalin.ReferenceCollector;
using Torsalin.UI.MVVM;

namespace Priravo.Controls.DictionaryControls.ViewModels.NaletDictionaries
{
    public class NaletDictionaryListViewModel : XceedGridViewModelBase<YasenOldEntities>

    {

        /// <summary>
        /// Доступно редактирование на текущем АО
        /// </summary>
        public virtual bool IsEditable
        {
            // Editing is allowed only for non-center offices.
            get {return IsAoVisibility();}
        }

        /// <summary>
        /// Признак отображения данных для АО (кроме отображения для центра)
        /// </summary>
        /// <returns></returns>
        public static bool IsAoVisibility()
        {
            IPriravoAssociation priravoAssoc = RC.Get<IPriravoAssociation>();

            // A code ending in four zeros marks the center; codes shorter than four characters
            // make Substring throw.
            if (priravoAssoc.AviabaseCode.Substring(priravoAssoc.AviabaseCode.Length - 4, 4) == "0000")
                return false;


            return true;
        }
    }
}
