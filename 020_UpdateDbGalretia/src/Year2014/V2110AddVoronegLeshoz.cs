/*
 * Migration 2110 adds four Leshoz rows for 2014 under one territory, but only when that
 * territory's TerId is present in dbo.Ter. Each row's LeshozId is replaced with a value from
 * PriravoDictionaryHelper.GetGuidForYearAndTer before the whole list goes to Database.Insert in
 * one call. Revert deletes the rows again by their four cod_leshoz codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2014
{
    [Migration(2110)]
    public class V2110AddVoronegLeshoz : IMigration
    {
        #region IMigration Members
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление лесничеств для Воронежа"; }
        }

        public void Apply()
        {
            // ExecuteScalar yields null when no row matches; in that case nothing is inserted.
            object data = Database.ExecuteScalar("select TerId from dbo.Ter where TerId = '0C02A55F-35E1-4506-AECA-8E189862C903'");
            if (data != null) //Воронеж
            {
                // All four rows share Year 2014, the TerId checked above and cod_lesvo "00";
                // DateModify is read from the clock separately for each object as the list is
                // built.
                List<Leshoz21052013> ls = new List<Leshoz21052013>(){             
            new Leshoz21052013 { Year = 	2014	, TerId = 	"0C02A55F-35E1-4506-AECA-8E189862C903" , Prinad =  "4", DateModify = DateTime.Now, cod_leshoz = "02824", cod_lesvo = "00", name_lesh = "Хоперский ГПЗ" , LeshozId =  "{DBD91517-B0E7-45F0-AD11-47DB68EE0E32}"},
            new Leshoz21052013 { Year = 	2014	, TerId = 	"0C02A55F-35E1-4506-AECA-8E189862C903" , Prinad =  "4", DateModify = DateTime.Now, cod_leshoz = "02825", cod_lesvo = "00", name_lesh = "Воронежский ГПБЗ" , LeshozId =  "{C5FFEF4E-A612-4459-8670-722113B123AF}"},
            new Leshoz21052013 { Year = 	2014	, TerId = 	"0C02A55F-35E1-4506-AECA-8E189862C903" , Prinad =  "2", DateModify = DateTime.Now, cod_leshoz = "02826", cod_lesvo = "00", name_lesh = "Брянское МО" , LeshozId =  "{C11EBBD7-2B0B-46A6-90E8-32E31F44F0F4}"},
            new Leshoz21052013 { Year = 	2014	, TerId = 	"0C02A55F-35E1-4506-AECA-8E189862C903" , Prinad =  "2", DateModify = DateTime.Now, cod_leshoz = "02827", cod_lesvo = "00", name_lesh = "МО полигон «Погоново»" , LeshozId =  "{9AC3F964-D177-4E71-B02B-848FDF8E437E}"}};

                foreach (Leshoz21052013 lesh in ls)
                {
                    // new Guid throws FormatException if a LeshozId literal is not a valid GUID
                    // string; the braced form used here is accepted.
                    Guid leshozId = new Guid(lesh.LeshozId);
                    // The call passes year 2014 and a null territory. Guid.ToString gives the
                    // lowercase dashed form without braces, and that string overwrites the
                    // literal.
                    lesh.LeshozId = Helpers.PriravoDictionaryHelper.GetGuidForYearAndTer(leshozId, 2014, null).ToString();
                }

                
                
                Database.Insert("Leshoz", ls);
            }
        }

        public void Revert()
        {
            // Rows are matched by cod_leshoz alone, so any Leshoz row with one of these codes is
            // removed, whatever its year or territory.
            Database.Delete("Leshoz", "cod_leshoz = '02824'");
            Database.Delete("Leshoz", "cod_leshoz = '02825'");
            Database.Delete("Leshoz", "cod_leshoz = '02826'");
            Database.Delete("Leshoz", "cod_leshoz = '02827'");
        }

        #endregion
    }
}
