/*
 * Adds one demo subscriber row to the _Abonent table and removes it again on revert. Apply looks
 * up the group named "Мобильные" through DataSendPolicyHelper and builds a one-item list for the
 * row. It then writes the row with InsertOrUpdate, using "id" as the key column. Revert deletes by
 * the same fixed id.
 */
using System.Collections.Generic;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2013
{
    /// <summary>
    /// Добавление демо-абонента
    /// </summary>
    [Migration(1440)]
    public class v1440AddDemoBkpoAbonent : IMigration
    {
        #region Код абонента
        /// <summary>
        /// Apply and Revert share this fixed id, so Revert targets exactly the row Apply wrote.
        /// </summary>
        private const string DemoAbId = "G6WГA9dСУf";
        #endregion

        #region Implementation of IMigration

        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <value>The database.</value>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return "Добавление демо абонента для БКПО";
            }
        }

        /// <summary>
        /// Applies this migration.
        /// </summary>
        public void Apply()
        {
            var dataSendPolicyHelper = new DataSendPolicyHelper(Database);
            // Apply needs a group with this name to exist already, because its id is read below
            // for nGroupID.
            var gr = dataSendPolicyHelper.GetGroup("Мобильные");

            var ll = new List<Year2012.Model.Abonent01032012>
                {
                    new Year2012.Model.Abonent01032012()
                        {
                            cNick = "Демо",
                            cName = "Демонстрационный абонент",
                            cVip = "00100",
                            id = DemoAbId,
                            nGroupID = gr.id
                        }
                };
            // Passing "id" as the key column ties the insert-or-update to DemoAbId, the same value
            // Revert deletes by.
            Database.InsertOrUpdate("_Abonent", ll, new[] { "id" });
        }

        /// <summary>
        /// Reverts this migration.
        /// </summary>
        public void Revert()
        {
            // Any exception from the delete is swallowed, so this step never makes Revert throw.
            try
            {
                Database.Delete("_Abonent", string.Format("id='{0}'", DemoAbId));
            }
            catch
            {
            }
        }

        #endregion
    }
}
