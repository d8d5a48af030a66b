/*
 * Imports ISDM fire messages into one subject's database. SaveData stores the message and the two
 * callbacks, loads the territory row whose Id text equals the message's SubjectId, and stops early
 * if there is none. Otherwise it passes the message's XML documents to SaveFireData. SaveFireData
 * turns each Fire element into an ISDMFire kept in listFireIds, where a later record with the same
 * Id replaces an earlier one. Save then inserts the new records in one transaction and runs two
 * SQL statements on that database. SaveData must run first, because it sets updateData,
 * abortDownload, subject and currentTer, which the other methods read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Data.Galretia.Model.Old;
using Torsalin.Common.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Server.Services.Processing;

namespace Priravo.Regional.Server.Services.ISDMImportData
{
    public class ISDMFireSaver : IISDMSaver
    {
        private IProcessingCenter processingCenter;
        private string subject;
        /// <summary>
        /// Set by SaveData; Save returns without writing anything while this is null.
        /// </summary>
        private Ter currentTer;
        private ILog log;
        private UserInfo userInfo;
        private Action<int, string> updateData;
        private Func<bool> abortDownload;
        private ISDMMessage message;
        /// <summary>
        /// Progress step per record used by Save: 95.0 / 60 is about 1.583, so the first flush (i =
        /// 0) reports 50 + (int)1.583 = 51.
        /// </summary>
        private double percent; 
        /// <summary>
        /// Pending fires, keyed by Id after the regional code is appended. Because a duplicate Id
        /// replaces the earlier entry, the last record read wins and moves to the end of the list.
        /// </summary>
        private List<ISDMFire> listFireIds = new List<ISDMFire>();
        
        public void SaveData(ISDMMessage messageArg, Action<int, string> updateDataArg, Func<bool> abortDownloadArg)
        {
            try
            {
                message = messageArg;
                updateData = updateDataArg;
                abortDownload = abortDownloadArg;

                subject = message.SubjectId;

                using (var context = Data.GalnoLin.Client.All.Context.Create(DataSource.AsubConnectionString(subject)))
                {
                    // The match compares strings, so SubjectId must equal the exact text of Id
                    // (for example "77", not "077").
                    currentTer = context.Ters.FirstOrDefault(t => t.Id.ToString() == subject);
                    
                    if (currentTer == null)
                        return;
                }
                
                percent = 95.0d / 60;
                
                SaveFireData(message.ISDMManager.FireData.Messages);
            }
            catch (Exception e)
            {
                // Exceptions are reported rather than rethrown from here. Without a log, the error
                // goes to the application log and then to ThrowEventError.
                if (log != null)
                    ExceptionHelper.SendProtokol(log,
                        "ISDMFireSaver.SaveData()",
                        e.Message + Environment.NewLine +
                        e);
                else
                {
                    ServerTransferServiceUploader.ApplicationLogError.WriteEntry("Не удалось записать данные в ISDM_Messages", e);
                    ExceptionHelper.ThrowEventError(log, "ISDMFireSaver.SaveData()", e);
                }
            }
        }

        public string BranchToReadData { get; set; }

        /// <summary>
        /// Сохранение данных о пожарах из XML-документов.
        /// </summary>
        /// <param name="fireData">XML-документы с данными о пожарах</param>
        public void SaveFireData(List<XmlDocument> fireData)
        {
            try
            {
                // The percentages 10 and 30 are fixed stage markers; Save later reports from about
                // 51 upward.
                updateData(10, "Парсинг данных из XML");
                ParseFireData isdmFires = ParseFires(fireData);

                updateData(30, "Сохранение данных о пожарах");
                // Each Fire's attribute collection becomes one ISDMFire. The empty second tuple
                // item is not read by the private SaveData.
                foreach (var fireAttributes in isdmFires.FireDataList)
                {
                    SaveData(Tuple.Create(fireAttributes, string.Empty));
                }

                // Runs only after every record is parsed, so duplicate Ids are already collapsed
                // before anything is written.
                Save();

                updateData(100, "Импорт данных о пожарах завершен");
            }
            catch (Exception e)
            {
                ServerTransferServiceUploader.ApplicationLogError.WriteEntry("Не удалось обработать данные", e);
                updateData(55, "Ошибка обработки данных!" + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Парсинг XML данных
        /// </summary>
        private ParseFireData ParseFires(IEnumerable<XmlDocument> xmlDocs)
        {
            ParseFireData result = new ParseFireData();

            foreach (var problem in xmlDocs)
            {
                // Each top-level child node of each document is searched separately, so Fire
                // elements are found only directly under those nodes.
                foreach (XmlNode nodes in problem.ChildNodes)
                {
                    // The relative path "Fire" selects only direct children. The attributes are
                    // taken from each Fire's first child element, not from Fire itself.
                    XmlNodeList fire = nodes.SelectNodes("Fire");
                    if (fire != null)
                        foreach (XmlNode n in fire)
                        {
                            result.FireDataList.Add(n.FirstChild.Attributes);
                        }
                        
                    // EddData entries under EddList are collected the same way into EddList.
                    XmlNodeList edd = nodes.SelectNodes("EddList/EddData");
                    if (edd != null)
                    {
                        foreach (XmlNode n in edd)
                        {
                            result.EddList.Add(n.FirstChild.Attributes);
                        }
                    }
                }
            }

            return result;

        }

        /// <summary>
        /// Получение текущего субъекта для года
        /// </summary>
        private void GetCurrentSubject(short year)
        {
            string connectionSubject = $@"Data Source={DataSource.RegionalConnectionString};Initial Catalog={DataSource.DBPriravoSubjects};Integrated Security=True";

            // Runs the CreateNewYearDB procedure in the Yasen{year} database before querying it.
            DataBaseHelper.ExcuteNonQuery($"Yasen{year}.dbo.CreateNewYearDB", connectionSubject);

            // Takes the Id of the Subject row joined to the Ter row whose period equals the year,
            // and overwrites the subject field with its text.
            subject =
                DataBaseHelper.GetDataRow(
                    $"SELECT s.* "+ $"FROM [Yasen{year}].[dbo].[Ter] as t " +
                    $"join [{DataSource.DBPriravoSubjects}].[dbo].[Subject] as S on t.keytf = s.Id " +
                    $"where t.period = '{year}'",
                    connectionSubject).Field<int>("Id").ToString();
        }

        private bool IsExistInListFireIds(string checkId)
        {
            // Linear scan over the pending list, matching on the full Id including any regional
            // suffix.
            return listFireIds.Any(x => x.Id == checkId);
        }

        /// <summary>
        /// Сохранение данных о пожаре
        /// </summary>
        private bool SaveData(Tuple<XmlAttributeCollection, string> obj)
        {
            XmlAttributeCollection docs = obj.Item1;
            string temp = "";

            // A Fire element with no attributes stops the import through SaveFireData's handler.
            if (docs == null) throw new Exception("Пусто!");

            ISDMFire isdmFire = new ISDMFire();

            isdmFire.FileName = "";
            // Every attribute read below must exist: a missing one gives a null from the indexer,
            // and reading its Value throws NullReferenceException. The Id starts as id_ispolz and
            // gets the regional code appended later.
            temp = docs["id_ispolz"].Value;
            isdmFire.Id = temp;
            isdmFire.IdIspolz = temp;
            temp = docs["Year"].Value;
            // Unlike the fields below, a blank Year has no "0" default, so Convert.ToInt16 throws
            // FormatException.
            isdmFire.Year = Convert.ToInt16(temp);
            temp = docs["IdTer"].Value;
            // Blank or whitespace-only values are stored as the text "0" for this and the
            // following string fields.
            isdmFire.IdTer = string.IsNullOrWhiteSpace(temp) ? "0" : temp;
            temp = docs["StatusCode"].Value;
            isdmFire.StatusCode = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["LastUpdate"].Value;
            isdmFire.LastUpdate = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["DateInput"].Value;
            isdmFire.DateInput = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["TimeToSend"].Value;
            isdmFire.TimeToSend = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["TimeInput"].Value;
            isdmFire.TimeInput = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["DateTimeExtinguish"].Value;
            isdmFire.DateTimeExtinguish = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["TimeExtinguish"].Value;
            isdmFire.TimeExtinguish = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["DateExtinguish"].Value;
            isdmFire.DateExtinguish = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["DateTimeExtinguishBack"].Value;
            isdmFire.DateTimeExtinguishBack = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["DateExtinguishBack"].Value;
            isdmFire.DateExtinguishBack = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["TimeExtinguishBack"].Value;
            isdmFire.TimeExtinguishBack = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["NumberOfLocalFire"].Value;
            isdmFire.NumberOfLocalFire = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["NumberOfLocalFireLocal"].Value;
            isdmFire.NumberOfLocalFireLocal = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["AccountFact"].Value;
            isdmFire.AccountFact = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            temp = docs["VZP"].Value;
            // Converted to Int16 after the blank-to-"0" default, so a value outside -32768..32767
            // throws OverflowException.
            isdmFire.VZP = Convert.ToInt16(string.IsNullOrWhiteSpace(temp) ? "0" : temp);

            temp = docs["Direcly"].Value;
            isdmFire.Direcly = string.IsNullOrWhiteSpace(temp) ? "0" : temp;

            // LX_NAME is cut to 30 characters; a name of exactly 30 characters is unchanged.
            string lx_name_tmp = docs["LX_NAME"].Value;

            if (lx_name_tmp != null)
            {
                //only first 30 symbols
                if (lx_name_tmp.Length >= 30)
                    lx_name_tmp = lx_name_tmp.Substring(0, 30);
            }

            // Joins address, house index, flat, floor and total floors with fixed labels. A
            // missing part leaves its label followed by nothing.
            isdmFire.FirePlaceInfo =
                docs["Address"].Value + " " + docs["HWindex"].Value + " кв.:" + docs["FlatNum"].Value +
                " этаж:" + docs["FloorNum"].Value + " этажей:" + docs["FloorNumTotal"].Value + " " + lx_name_tmp;

            //Проверка на наличие регионального кода
            string regionalCode = "";
            // When CheckRegionalCode rejects the current value, the code is looked up in the
            // year's nas table by id_ispolz. Single quotes are doubled so the value stays inside
            // the SQL literal. The query concatenates three zero-padded parts, for example 5, 12
            // and 34 give "05" + "012" + "0034" = "050120034".
            if(!Constant.CheckRegionalCode(isdmFire.RegionalCode))
            {
                // If no row matches, the scalar is null and Convert.ToString returns an empty
                // string, so the Id stays unchanged.
                regionalCode = Convert.ToString(DataBaseHelper.ExcuteScalarQuery($@"select right('0'+cast([æ—_šџÉÉÉ] as varchar(2)),2)+right('00'+cast([€Ž_†Š£] as varchar(3)),3)+right('00'+cast(kod_nu as varchar(4)),4) from [Yasen{isdmFire.Year}].[dbo].[nas] where id_ispolz  = '{isdmFire.IdIspolz.Replace("'", "''")}'"));
            }
            else
            {
                regionalCode = isdmFire.RegionalCode;
            }
            
            // For example, id_ispolz "123" with code "050120034" gives the Id "123050120034",
            // which is the key for duplicates and for the database check.
            isdmFire.Id +=regionalCode;
            isdmFire.RegionalCode = regionalCode;

            temp = docs["Results2"].Value;
            isdmFire.Results2 = Convert.ToInt16(string.IsNullOrWhiteSpace(temp) ? "0" : temp);

            temp = docs["DamageAreaLess25"].Value;
            isdmFire.DamageAreaLess25 = Convert.ToInt16(string.IsNullOrWhiteSpace(temp) ? "0" : temp);

            temp = docs["RFBuildingNumber"].Value;
            isdmFire.RFBuildingNumber = Convert.ToInt16(string.IsNullOrWhiteSpace(temp) ? "0" : temp);

            // Removing any earlier entry with the same Id before adding this one keeps at most one
            // record per Id in the list.
            if (listFireIds.Any(x => x.Id == isdmFire.Id))
            {
                listFireIds.RemoveAll(x => x.Id == isdmFire.Id);
            }

            listFireIds.Add(isdmFire);

            // The result is always true and the caller ignores it.
            return true;
        }

        private void Save()
        {
            if (currentTer == null)
                return;
            
            using (var connectionIt = new TorsalinDbConnection(DataSource.PriravoSubjectsConnectionString))
            using (var context = Data.GalnoLin.Client.All.Context.Create(DataSource.AsubConnectionString(subject)))
            {
                if (context.IsdmFires == null) return;

                var i = 0;
                // One transaction covers every insert. Periodic SaveChanges calls send rows early,
                // but nothing is final until Commit.
                using (var tx = context.Database.BeginTransaction())
                {
                    foreach (var isdmFire in listFireIds)
                    {
                        // Records whose Id already exists in the table are skipped; existing rows
                        // are not updated.
                        if(!context.IsdmFires.Any(x=>x.Id == isdmFire.Id))
                            context.IsdmFires.Add(isdmFire);
                        // True only when i is a multiple of 50 (0, 50, 100, ...). At those points
                        // pending inserts are flushed, progress is reported, and the cancel
                        // callback is checked.
                        if (Math.Abs(i % 50) < 1)
                        {
                            context.SaveChanges();
                            updateData(50 + (int)(percent * (i + 1)), $"Обработка данных о пожарах {i+1} из {listFireIds.Count()}");
                            
                            // A cancel only stops the loop. The SaveChanges and Commit below still
                            // run, so records handled so far are kept.
                            if (abortDownload())
                            {
                                ServerTransferServiceUploader.ApplicationLogError.WriteEntry("Операция была отменена пользователем");
                                updateData(50 + (int)(percent * (i + 1)), "Операция была отменена пользователем");
                                break;
                            }
                        }
                        i++;
                    }
                    context.SaveChanges();
                    tx.Commit();

                    // Checked again after the commit, for reporting only. Nothing is rolled back.
                    if (abortDownload())
                    {
                        ServerTransferServiceUploader.ApplicationLogError.WriteEntry("Операция была отменена пользователем");
                        updateData(50 + (int)(percent * (i + 1)), "Операция была отменена пользователем");
                    }

                    // After the loop, i equals the list count or the index where the cancel
                    // happened, and that value drives the final percentage.
                    updateData(50 + (int)(percent * (i + 1)), $"Обработка данных о пожарах {listFireIds.Count()} из {listFireIds.Count()}");
                }

                // Raises the timeout to 300 seconds for the two long SQL commands below. They run
                // after the commit and outside the transaction.
                context.Database.CommandTimeout = 300;
                // Creates STAT_PERIOD_5000 and fills it in one batch, so the command fails if the
                // table already exists. Period is the previous month padded to two digits followed
                // by that month's year, so in January it is December of the previous year. The report range
                // runs from the first day of the previous month to the first day of the current
                // month, and only rows with at least one positive figure are kept.
                context.Database.ExecuteSqlCommand(@"
CREATE TABLE [dbo].[STAT_PERIOD_5000](
	[ID_RECORD] [int] NOT NULL,
	[ID_SUBYEAR] [decimal](7, 0) NULL,
	[ID_LEVEL] [int] NULL,
	[PERIOD] [nvarchar](6) NULL,
	[FILE_NAME] [nvarchar](10) NULL,
	[PERIOD2] [nvarchar](6) NULL,
	[COD_TER] [nvarchar](7) NULL,
	[COD_TER2] [nvarchar](7) NULL,
	[NTSD_NSDM_CATEGORY_CODE] [int] NULL,
	[NTSD_NSDM_CATEGORY_NAME] [nvarchar](255) NULL,
	[FP_RIVER] [nvarchar](1) NULL,
	[FIRE_COUNT] [float] NULL,
	[FIRE_COUNT_VU] [float] NULL,
	[FIRE_COUNT_OFF] [float] NULL,
	[FIRE_DEATH] [float] NULL,
	[FIRE_DEATH_CHILD] [float] NULL,
	[FIRE_DEATH_ALCO] [float] NULL,
	[FIRE_HURT] [float] NULL,
	[FIRE_HURT_CHILD] [float] NULL,
	[FIRE_ECOCOST] [float] NULL,
	[FIRE_MARKCOST] [float] NULL,
	[FIRE_DAMAGE] [float] NULL,
	[FIRE_ELDCOST] [float] NULL,
	[FIRE_DEPCOST] [float] NULL,
	[TIME_ARR] [int] NULL,
	[TIME_LIQ] [int] NULL,
	[TIME_LIQ_CHILD] [int] NULL,
	[DATE] [date] NULL
) ON [PRIMARY]INSERT INTO [dbo].[STAT_PERIOD_5000](
        [ID_RECORD],
        [ID_SUBYEAR],
        [ID_LEVEL],
        [PERIOD],
        [FILE_NAME],
        [PERIOD2],
        [COD_TER],
        [COD_TER2],
        [NTSD_NSDM_CATEGORY_CODE],
        [NTSD_NSDM_CATEGORY_NAME],
        [FP_RIVER],
        [FIRE_COUNT],
        [FIRE_COUNT_VU],
        [FIRE_COUNT_OFF],
        [FIRE_DEATH],
        [FIRE_DEATH_CHILD],
        [FIRE_DEATH_ALCO],
        [FIRE_HURT],
        [FIRE_HURT_CHILD],
        [FIRE_ECOCOST],
        [FIRE_MARKCOST],
        [FIRE_DAMAGE],
        [FIRE_ELDCOST],
        [FIRE_DEPCOST],
        [TIME_ARR],
        [TIME_LIQ],
        [TIME_LIQ_CHILD],
        [DATE]
    ) select ROW_NUMBER()OVER(Order BY ntsd_nsdm_category_code) as id_record,ROW_NUMBER()OVER(Order BY ntsd_nsdm_category_code)+12 as id_subyear,1 as id_level,right('00'+cast(month(DATEADD(month, -1, getdate())) as varchar(2)),2)+cast(year(DATEADD(month, -1, getdate())) as varchar(4)) as period, 'galnolin' as file_name,t.* from (select * from dbo.FireReportAllDebug(DATEADD(month, DATEDIFF(month, 0, getdate())-1, 0),DATEADD(month, DATEDIFF(month, -1, getdate())-1, 0),getdate(), null,0)
            where (fire_count > 0 or fire_count_vu > 0 or fire_count_off > 0 or fire_death > 0 or fire_death_child > 0 or fire_death_alco > 0 or fire_hurt > 0 or fire_hurt_child > 0 or fire_ecocost > 0 or fire_markcost > 0 or fire_damage > 0 or fire_eldcost > 0 or fire_depcost > 0 or time_arr > 0 or time_liq > 0 or time_liq_child > 0) 
        ) t" 
                );
                
                // For each ISDM_Fires row whose ID contains "#kodsub", keeps the text before the
                // marker and replaces the marker and everything after it with a value from the nas
                // row that has the same id_ispolz. For example, "123#kodsub" becomes "123"
                // followed by that value. Rows with no matching nas row are left unchanged.
                context.Database.ExecuteSqlCommand(@"
UPDATE F SET F.ID = LEFT(F.ID, CHARINDEX('#kodsub',F.ID)-1) + (CONVERT(VARCHAR(10),L.[ÍÑ_ÊÎÄ]))
FROM ISDM_Fires AS F INNER JOIN nas AS L ON F.ID_IspolZ = L.id_ispolz
WHERE
(CHARINDEX('#kodsub',F.ID)>0)
");
            }
        }       
    }
}
