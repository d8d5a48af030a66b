/*
 * Rebuilds the Chita abonent groups and their send rules. Each of the five Chita groups is removed
 * if found, created again, given members by code or code range, and given per-table policies. Then
 * the routing rows with nOrder 15010–15100 are replaced by two new rows. The image of the
 * "Стационарные" group is copied to "Федеральные округа" and "Старшие отделы".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELNOVIK.Migrator.Framework;
using System.Security.Cryptography;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;


namespace UpdateDb.Galretia.Year2015
{
    [Migration(2920)]
    public class v2920UpdateSendPolicyChita : IMigration
    {

        #region Public members

        public ITransformationProvider Database
        {
            get;
            set;
        }

        public string Name
        {
            get
            {
                return "Обновление правил передачи данных для Читы";
            }
        }

        public void Apply()
        {

            DataSendPolicyHelper dsp = new DataSendPolicyHelper(Database);

            // cStationary and cMobile are dereferenced for .id below without a null check, so both
            // groups must exist or Apply throws a NullReferenceException.
            AbonentGroup01032012 cStationary = dsp.GetGroup("Стационарные");
            AbonentGroup01032012 cMobile = dsp.GetGroup("Мобильные");



            //old objects
            AbonentGroup01032012 groupAvi = dsp.GetGroup("Чита.Авиабаза");
            if (groupAvi != null)
            {
                dsp.RemoveGroup(groupAvi);
            }
            // Removed after Чита.Авиабаза. On creation the order reverses, because Авиабаза is
            // created from this group's id.
            AbonentGroup01032012 groupBase = dsp.GetGroup("Чита.Базовая группа");
            if (groupBase != null)
            {
                dsp.RemoveGroup(groupBase);
            }


            //new objects

            //base group скопирована из "Стационарные"
            groupBase = dsp.CreateGroup("Чита.Базовая группа", cStationary.id.ToString(), false);
            // Created from the new base group's id, so the base group must be created first.
            groupAvi = dsp.CreateGroup("Чита.Авиабаза", groupBase.id.ToString(), false);

            //add member
            dsp.SetGroup("15086", groupAvi);

            //Config send
            dsp.SetSendPolicy(groupAvi, "_Message", new string[] { "$AllBranch" }, true);
            //General exception for Priravooohrana
            dsp.RemovePolicy(groupAvi, "_Message", new string[] { "03033" });
            //EAv - special rule
            dsp.SetSendPolicy(groupAvi, "Fires", new string[] { "!03033", "99004", "$all" }, true);
            // Nalet goes to "$Childs" here, while the Авиаотделение group below sends it to
            // "$Parent".
            dsp.SetSendPolicy(groupAvi, "Nalet", new string[] { "$Childs" }, true);
            //AAv - review activity
            dsp.SetSendPolicy(groupAvi, "EmergencyInfo", new string[] { "15087", "15088", "15089" }, true);
            // Codes 15087–15089 are the members given to Чита.Лесники below.
            dsp.SetSendPolicy(groupAvi, "EmergencyDistrict", new string[] { "15087", "15088", "15089" }, true);
            dsp.SetSendPolicy(groupAvi, "EmergencyAffect", new string[] { "15087", "15088", "15089" }, true);
            dsp.SetSendPolicy(groupAvi, "AvailabilityResources", new string[] { "15087", "15088", "15089" }, true);
            dsp.SetSendPolicy(groupAvi, "AvailabilityPeople", new string[] { "15087", "15088", "15089" }, true);
            dsp.SetSendPolicy(groupAvi, "AvailabilityTechnic", new string[] { "15087", "15088", "15089" }, true);
            dsp.SetSendPolicy(groupAvi, "AvailabilityAircraft", new string[] { "15087", "15088", "15089" }, true);
            // The '!'-prefixed codes are the БКПО members 15150–15154 set below, plus 03033 and
            // 99004. The same list is used for the Авиаотделение and Лесники groups.
            dsp.SetSendPolicy(groupAvi, "IncomingMessageLog", new string[] { "$all", "!15150", "!15151", "!15152", "!15153", "!15154", "!03033", "!99004" }, true);



            AbonentGroup01032012 groupAviUval = dsp.GetGroup("Чита.Авиаотделение");
            if (groupAviUval != null)
            {
                dsp.RemoveGroup(groupAviUval);
            }
            // Created with null as the source, unlike the base and Авиабаза groups.
            groupAviUval = dsp.CreateGroup("Чита.Авиаотделение", null, false);

            // The range overload of SetGroup adds codes 15090 through 15101. The single-code
            // overload takes a string.
            dsp.SetGroup(15090, 15101, groupAviUval);

            //Config send
            dsp.SetSendPolicy(groupAviUval, "_Message", new string[] { "$AllBranch" }, true);
            //General exception for Priravooohrana
            dsp.RemovePolicy(groupAviUval, "_Message", new string[] { "03033" });
            //EAv - special rule
            dsp.SetSendPolicy(groupAviUval, "Fires", new string[] { "15086" }, false);
            // Fires to 15086 is set with false as the last argument, unlike the other policies in
            // this file.
            dsp.SetSendPolicy(groupAviUval, "Nalet", new string[] { "$Parent" }, true);
            dsp.SetSendPolicy(groupAviUval, "IncomingMessageLog", new string[] { "$all", "!15150", "!15151", "!15152", "!15153", "!15154", "!03033", "!99004" }, true);


            AbonentGroup01032012 groupAviComp = dsp.GetGroup("Чита.БКПО");
            if (groupAviComp != null)
            {
                dsp.RemoveGroup(groupAviComp);
            }


            // The only group created from the mobile group, and the only one passing true as the
            // last argument.
            groupAviComp = dsp.CreateGroup("Чита.БКПО", cMobile.id.ToString(), true);
            // 15150–15154 are the codes excluded in the IncomingMessageLog policies.
            dsp.SetGroup(15150, 15154, groupAviComp);
            //Config send
            dsp.SetSendPolicy(groupAviComp, "_Message", new string[] { "$AllBranch" }, true);
            //General exception for Priravooohrana
            dsp.RemovePolicy(groupAviComp, "_Message", new string[] { "03033" });

            AbonentGroup01032012 groupAviAAv = dsp.GetGroup("Чита.Лесники");
            if (groupAviAAv != null)
            {
                dsp.RemoveGroup(groupAviAAv);
            }
            groupAviAAv = dsp.CreateGroup("Чита.Лесники", null, false);
            // These three codes are the targets of the emergency and availability policies of
            // Чита.Авиабаза.
            dsp.SetGroup(15087, 15089, groupAviAAv);
            //Config send
            dsp.SetSendPolicy(groupAviAAv, "_Message", new string[] { "$AllBranch" }, true);
            //General exception for Priravooohrana
            dsp.RemovePolicy(groupAviAAv, "_Message", new string[] { "03033" });
            //EAv - special rule
            dsp.SetSendPolicy(groupAviAAv, "IncomingMessageLog", new string[] { "$all", "!15150", "!15151", "!15152", "!15153", "!15154", "!03033", "!99004" }, true);



            //routing
            //reset old
            Database.ExecuteNonQuery(String.Format(@"delete from _AbonentRouting where nOrder between 15010 and 15100"));


            // Both nOrder values fall inside the range deleted just above, so a rerun replaces
            // these rows instead of duplicating them. 15086 is the Авиабаза member.
            Database.Insert("_AbonentRouting", new List<AbonentRouting01032012>()
            {
                new AbonentRouting01032012(){cMyMaskVip="15086", cMaskVip="15???", cRetranslateVip=null, nChannelSub=14, lRetranslate=false, nOrder=15010},
                new AbonentRouting01032012(){cMyMaskVip="15??? !15086", cMaskVip="?????", cRetranslateVip="15086", nChannelSub=14, lRetranslate=true, nOrder=15020},
            });

            // groupFederal is dereferenced without a null check, so this group must exist.
            AbonentGroup01032012 groupFederal = dsp.GetGroup("Федеральные округа");
            Database.ExecuteNonQuery(String.Format(@"update _AbonentGroup set imgImage=(select imgImage from _AbonentGroup where cName='Стационарные') where id={0}", groupFederal.id));

            AbonentGroup01032012 groupAviaStPrav = dsp.GetGroup("Старшие отделы");
            // When the group is missing it is created and 03033 is added. The call after the block
            // adds 03033 again either way, so in that case it is set twice.
            if (groupAviaStPrav == null)
            {
                groupAviaStPrav = dsp.CreateGroup("Старшие отделы", null, false);
                dsp.SetGroup("03033", groupAviaStPrav);
            }
            dsp.SetGroup("03033", groupAviaStPrav);

            // Takes the image from the row named "Стационарные". If that name matched several
            // rows, the subquery would fail.
            Database.ExecuteNonQuery(String.Format(@"update _AbonentGroup set imgImage=(select imgImage from _AbonentGroup where cName='Стационарные') where id={0}", groupAviaStPrav.id));
        }

        /// <summary>
        /// Empty, so the groups, policies and routing stay after a revert.
        /// </summary>
        public void Revert()
        {
        }



        #endregion

    }
}
