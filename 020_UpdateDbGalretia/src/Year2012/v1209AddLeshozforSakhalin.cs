/*
 * Adds a Leshoz row with cod_leshoz 07199, cod_lesvo 00 and ter 64. It then repeats the 15088
 * abonent steps with code 15089: an _Abonent named Гослесслужба under cVip 15000 in group
 * Стационарные, and a Fires send policy naming it for group Чита.Авиабаза. Revert deletes by the
 * same codes, so both methods must agree on 07199/00 and 15089.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using Torsalin.Common.Data;
using UpdateDb.Galretia.Year2012.Model;
using UpdateDb.Galretia.Year2012.Helpers;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1209)]
    public class v1209AddLeshozforSakhalin : IMigration
    {
        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление лесничества для Сахалина, абонента для Забайкальского края"; }
        }

        public void Apply()
        {
            int b = 1;
            // The row is first written as Leshoz01032012. Any exception from that insert sends
            // control to the catch, which writes the same values as Leshoz06122012 with Year 2012
            // and a fixed LeshozId added. If that second insert also throws, the exception leaves
            // Apply, and neither the abonent nor the send policy is added.
            try
            {
                Database.Insert("Leshoz", new List<Leshoz01032012>()
                {
                    new Leshoz01032012()  
                    {   
                            act = b,
                            ter = "64", Prinad = "1", DateModify = DateTime.Now,
                            cod_leshoz = "07199", cod_lesvo = "00", name_lesh = "Южно-Сахалинское военное"
                    } 
                });
            }

            catch
            {
                Database.Insert("Leshoz", new List<Leshoz06122012>()  
                {   
                    new Leshoz06122012()
                    {
                            act = b,
                            ter = "64", Prinad = "1", DateModify = DateTime.Now,
                            cod_leshoz = "07199", cod_lesvo = "00", name_lesh = "Южно-Сахалинское военное",
                            Year = 2012, LeshozId = "4CB5213E-11B7-4056-B154-E7849430A21C"
                    } 
                });

            }

            DataSendPolicyHelper sendhelper = new DataSendPolicyHelper(Database);

            string guid = cGuid.Guid();
            List<Abonent01032012> abonentlist = new List<Abonent01032012>()
            { 
                new Abonent01032012()
                { 
                    cName = @"Гослесслужба",
                    cVip = @"15089",
                    id = guid,
                    idParent = Convert.ToString(
                    Database.ExecuteScalar("select id from _Abonent where cVip='15000'") ),
                    nGroupID = sendhelper.GetGroup("Стационарные").id
                }
            };
            Database.Insert("_Abonent", abonentlist);
            

            AbonentGroup01032012 zabolessklchita = sendhelper.GetGroup(@"Чита.Авиабаза");
            sendhelper.SetSendPolicy(zabolessklchita, "Fires", new string[] { "15089" } , false);
        }

        public void Revert()
        {
            // Removes every Leshoz row with these two codes, whichever of the two row shapes wrote
            // it.
            Database.Delete("Leshoz", "cod_leshoz='07199' and cod_lesvo='00'");

            Database.ExecuteNonQuery(@"delete from _Abonent where cVip in ('15089')");
            Database.ExecuteNonQuery(@"delete from _MessageTypeAbonent where cSendParent='15089'");
        }

        #endregion
    }
}
