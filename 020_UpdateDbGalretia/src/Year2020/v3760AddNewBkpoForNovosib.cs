/*
 * Adds one abonent with cVip 09079 to the "Новосибирск.БКПО" group, with the abonent whose cVip is
 * 09071 as its parent, and Revert deletes it by that cVip. Apply looks the group up first and
 * writes nothing when the group is missing.
 */
namespace UpdateDb.Galretia.Year2020
{
    using System;
    using System.Collections.Generic;
    using ELNOVIK.Migrator.Framework;
    using Torsalin.Common.Data;
	using UpdateDb.Galretia.Year2012.Helpers;
	using UpdateDb.Galretia.Year2012.Model;

    /// <summary>
    /// Добавление абонентов БКПО Новосибирска.
    /// </summary>
    [Migration(3760)]
    public class v3760AddNewBkpoForNovosib : IMigration
    {
        public void Apply()
        {
            var dataSend = new DataSendPolicyHelper(Database);
            AbonentGroup01032012 groupPm01 = dataSend.GetGroup("Новосибирск.БКПО");
            // Если группа не найдена, обновлять информацию
            // об абонентах необходимости нет.
            if (groupPm01 == null)
                return;

            var list = new List<Abonent01032012>
            {
                new Abonent01032012
                {
                    // The id is produced when Apply runs, so it can differ between runs; Revert
                    // therefore finds the row by cVip, not by id.
                    id = cGuid.Guid(),
                    idParent = Convert.ToString(Database.ExecuteScalar("select id from _Abonent where cVip='09071'")),
                    nGroupID = groupPm01.id,
                    cVip = "09079",
                    cName = "Воздушное судно 4 (Н)"
                },
            };
            // The list holds only this one abonent, and its nGroupID comes from the group found
            // above.
            Database.InsertOrUpdate("_Abonent", list, "id");
        }

        public void Revert()
        {
            Database.ExecuteNonQuery("delete from _Abonent where cVip in ('09079')");
        }

		public string Name
		{
            get { return "Добавление абонента БКПО Новосибирску"; }
		}

        public ITransformationProvider Database { get; set; }
    }
}
