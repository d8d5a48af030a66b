/*
 * Migration 2830 rewrites the data send rules for the IncomingMessageLog table across subscriber
 * groups. Apply builds one DataSendPolicyHelper and works through a fixed list of group names. It
 * first calls RemovePolicy with "$all" for ten groups. It then calls SetSendPolicy region by
 * region: Томск, Тюмень, ХМАО, Екатеринбург, Чита and Новосибирск. Each group is fetched by name
 * with GetGroup and is skipped when that returns null, so groups that are not present do not stop
 * the rest of the run.
 */
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Helpers;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2830)]
    public class v2830SendPolicyIncomingMessageLog : IMigration
    {
        /// <summary>
        /// Every helper call below receives just Name, the bare table name IncomingMessageLog.
        /// </summary>
        private SchemaQualifiedObjectName incomingMessageLog = new SchemaQualifiedObjectName
        {
            Name = "IncomingMessageLog",
            Schema = "Yasen"
        };

        #region IMigration Members

        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Настройка правил передачи данных таблицы 'Журнал обращений граждан' (IncomingMessageLog)"; }
        }

        public void Apply()
        {
            // One variable is reused for every lookup. Each block reassigns it before the null
            // test, so no group carries over into the next block.
            AbonentGroup01032012 dataGroup = null;
            // The helper is built from the Database property, so that property must be assigned
            // before Apply runs. The one instance serves every removal and every setting call
            // below.
            DataSendPolicyHelper helper = new DataSendPolicyHelper(Database);

            #region Удаление самих себя
            // Ten groups get RemovePolicy with the single entry "$all". Four of them
            // (Тюмень.Авиабаза, Тюмень.Авиаотделение, Тюмень.Лесничество, Томск.Лесничество) are
            // given a new policy later in Apply. The other six get only this removal.
            dataGroup = helper.GetGroup("Стационарные");
            // A null result means GetGroup found no group by that name. The call is then skipped
            // and Apply moves on instead of passing null to the helper.
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Тюмень.Авиабаза");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Лесничества");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Управление лесного хозяйства");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Авиабаза");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Тюмень.Авиаотделение");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Тюмень.Лесничество");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Томск.Лесничество");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            dataGroup = helper.GetGroup("Томск.УЛХ");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            // This is the last removal. All removals finish before any SetSendPolicy call, so for
            // the four groups handled in both blocks the setting call always comes second.
            dataGroup = helper.GetGroup("Москва. Лесничество");
            if (dataGroup != null)
                helper.RemovePolicy(dataGroup, incomingMessageLog.Name, new[] { "$all" });

            #endregion

            #region Томск

            // Томск.Авиабаза
            dataGroup = helper.GetGroup("Томск.Авиабаза");
            // Авиабаза groups get a list that starts with "$all" and is followed by "!"-prefixed
            // codes, while the other groups get one plain code. The arrays are passed to the
            // helper as written. Here the list holds "$all" and eight "!" codes: six from the
            // 10xxx range, plus "!03033" and "!99004".
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "$all",
                                    "!10009",
                                    "!10010",
                                    "!10011",
                                    "!10141",
                                    "!10142",
                                    "!10250",
                                    "!03033",
                                    "!99004"
                                    }, true);

            // Томск.Лесничество
            dataGroup = helper.GetGroup("Томск.Лесничество");
            // Томск.Лесничество and Томск.Авиаотделение receive the same single code, "10080".
            // Codes are strings, so leading zeros used in other regions, such as "08040", are
            // kept.
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "10080"
                                    }, true);

            // Томск.Авиаотделение
            dataGroup = helper.GetGroup("Томск.Авиаотделение");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "10080"
                                    }, true);

            #endregion

            #region Тюмень

            // Тюмень.Авиабаза
            dataGroup = helper.GetGroup("Тюмень.Авиабаза");
            // Тюмень.Авиабаза was in the removal block and now gets "$all" plus four consecutive
            // "!" codes, 08151 to 08154.
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "$all",
                                    "!08151",
                                    "!08152",
                                    "!08153",
                                    "!08154" }, true);

            // Тюмень.Авиаотделение
            dataGroup = helper.GetGroup("Тюмень.Авиаотделение");
            // Тюмень.Авиаотделение and Тюмень.Лесничество share "08040", and both were also in the
            // removal block.
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "08040"
                        }, true);

            // Тюмень.Лесничество
            dataGroup = helper.GetGroup("Тюмень.Лесничество");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "08040"
                                    }, true);

            #endregion
            
            #region Ханты

            // Ханты-Мансийск. Авиабаза
            dataGroup = helper.GetGroup("ХМАО.Авиабаза");
            // This is the longest list. After "$all" come the consecutive codes 25071 through
            // 25127, which is 127 - 71 + 1 = 57 entries, then 25130 and 25131, giving 59 "!"
            // entries in total. 25128 and 25129 are not among them. Lookups use the ХМАО names in
            // the calls, not the labels in the comments.
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "$all",
                                    "!25071",
                                    "!25072",
                                    "!25073",
                                    "!25074",
                                    "!25075",
                                    "!25076",
                                    "!25077",
                                    "!25078",
                                    "!25079",
                                    "!25080",
                                    "!25081",
                                    "!25082",
                                    "!25083",
                                    "!25084",
                                    "!25085",
                                    "!25086",
                                    "!25087",
                                    "!25088",
                                    "!25089",
                                    "!25090",
                                    "!25091",
                                    "!25092",
                                    "!25093",
                                    "!25094",
                                    "!25095",
                                    "!25096",
                                    "!25097",
                                    "!25098",
                                    "!25099",
                                    "!25100",
                                    "!25101",
                                    "!25102",
                                    "!25103",
                                    "!25104",
                                    "!25105",
                                    "!25106",
                                    "!25107",
                                    "!25108",
                                    "!25109",
                                    "!25110",
                                    "!25111",
                                    "!25112",
                                    "!25113",
                                    "!25114",
                                    "!25115",
                                    "!25116",
                                    "!25117",
                                    "!25118",
                                    "!25119",
                                    "!25120",
                                    "!25121",
                                    "!25122",
                                    "!25123",
                                    "!25124",
                                    "!25125",
                                    "!25126",
                                    "!25127",
                                    "!25130",
                                    "!25131" }, true);

            // Ханты-Мансийск.Авиаотделение
            dataGroup = helper.GetGroup("ХМАО.Авиаотделение");
            // Three ХМАО groups, Авиаотделение, Лесничество and ПХС, each get the single code
            // "25001", the same for all three.
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "25001"
                        }, true);

            // Ханты-Мансийск.Лесничество
            dataGroup = helper.GetGroup("ХМАО.Лесничество");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "25001"
                                    }, true);

            // Ханты-Мансийск.ПХС
            dataGroup = helper.GetGroup("ХМАО.ПХС");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "25001"
                                    }, true);

            #endregion

            #region Екатеринбург

            // Екатеринбург.Авиабаза
            dataGroup = helper.GetGroup("Екатеринбург.Авиабаза");
            // Екатеринбург.Авиабаза gets "$all" with two "!" codes, 06071 and 06072. Its
            // Лесничество and Авиаотделение groups below share the plain code "06001".
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "$all",
                                    "!06071",
                                    "!06072"

                        }, true);

            // Екатеринбург.Лесничество
            dataGroup = helper.GetGroup("Екатеринбург.Лесничество");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "06001"
                                    }, true);

            // Екатеринбург.Авиаотделение
            dataGroup = helper.GetGroup("Екатеринбург.Авиаотделение");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "06001"
                                    }, true);

            #endregion

            #region Чита

            // Чита.Авиабаза
            dataGroup = helper.GetGroup("Чита.Авиабаза");
            // Only the Авиабаза group is set for Чита: "$all" plus five "!" codes, 15150 to 15154.
            // No other Чита group is looked up anywhere in Apply.
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "$all",
                                    "!15150",
                                    "!15151",
                                    "!15152",
                                    "!15153",
                                    "!15154"
                        }, true);

            #endregion

            #region Новосибирск

            // Новосиб.Авиабаза
            dataGroup = helper.GetGroup("Новосибирск.Авиабаза");
            // Новосибирск follows the same shape. The Авиабаза gets "$all" and the codes !09076 to
            // !09078, and the Лесничество and Авиаотделение groups below share "09071".
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "$all",
                                    "!09076",
                                    "!09077",
                                    "!09078"
                        }, true);

            // Новосиб.Лесничество
            dataGroup = helper.GetGroup("Новосибирск.Лесничество");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "09071"
                                    }, true);

            // Новосиб.Авиаотделение
            dataGroup = helper.GetGroup("Новосибирск.Авиаотделение");
            if (dataGroup != null)
                helper.SetSendPolicy(dataGroup, incomingMessageLog.Name, new[] {
                                    "09071"
                                    }, true);
            #endregion
        }

        public void Revert()
        {
        }

        #endregion
    }
}
