/*
 * Registers migration 3790 as a partial IMigration class with a fixed Russian description and a
 * settable transformation provider.
 */
using ELNOVIK.Migrator.Framework;
using Torsalin.Common;

namespace UpdateDb.Galretia.Year2020
{
    [Migration(3790)]
    public partial class v3790SecondFixKurganOkatok : IMigration
    {
        public string Name
        { 
            get 
            { 
                return "Добавляет информацию о координатах в справочник населенных пунктов для субъекта Курганская область"; 
            } 
        }
        /// <summary>
        /// The public setter lets code outside the class assign the provider.
        /// </summary>
        public ITransformationProvider Database { get; set; }
    }
}
