/*
 * Schema migration 1240 splits the Leshoz reference table by year and switches every dependent
 * table from text code pairs to a Guid key. Apply runs as one fixed sequence. It drops tables and
 * constraints tied to the old key, gives Leshoz a Year column and a Guid primary key on LeshozId,
 * and adds nullable Guid columns to the dependent tables. It then adds foreign keys to the new
 * key, fills the new columns from the old codes through convertOldLeshozToNew, and finally drops
 * the old code columns and the index that used them. The guids member and the helpers
 * checkGuidList and getLeshozGuid belong to the same partial class and are shared across these
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ELNOVIK.Migrator.Framework;
using ForeignKeyConstraint = ELNOVIK.Migrator.Framework.ForeignKeyConstraint;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1240)]
    public partial class v1240MakeLeshozByYears : IMigration
    {
        /// <summary>
        /// Connection the framework sets before Apply runs; every schema change and query below
        /// goes through it.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// Human-readable title of the migration; the Russian text means "splitting the forestry
        /// reference by years".
        /// </summary>
        public string Name
        {
            get { return "Разбиение справочника лесничества по годам"; }
        }

        /// <summary>
        /// The steps are order-dependent: constraints and indexes must be gone before the columns
        /// they cover change or disappear, and the old code columns must survive until the
        /// conversion step has read them.
        /// </summary>
        public void Apply()
        {
            // Sets the command timeout to 120 before the bulk updates and schema rewrites that
            // follow.
            Database.CommandTimeOut = 120;

            checkGuidList();

            #region[удаление таблиц , связанных с лесничеством]

            // Each of these tables is dropped only if it exists, so the step also passes on
            // databases that never had them.
            if (Database.TableExists("burning_DetailPlan"))
                Database.RemoveTable("burning_DetailPlan");

            if (Database.TableExists("burning_SvodPlan"))
                Database.RemoveTable("burning_SvodPlan");

            if (Database.TableExists("Les_2_RO"))
                Database.RemoveTable("Les_2_RO");

            if (Database.TableExists("Les_7_LH"))
                Database.RemoveTable("Les_7_LH");

            if (Database.TableExists("Les_PP_1"))
                Database.RemoveTable("Les_PP_1");

            if (Database.TableExists("Les_Profilactica"))
                Database.RemoveTable("Les_Profilactica");
            #endregion

            #region[удаление временной таблицы]
            // These constraints live on the _temp_Fires table and are removed only when present.
            if (Database.ConstraintExists("_temp_Fires", "FK_Fires_CodForestry_temp"))
                Database.RemoveConstraint("_temp_Fires", "FK_Fires_CodForestry_temp");


            if (Database.ConstraintExists("_temp_Fires", "FK_Fires_leshoz_Leshoz_temp"))
                Database.RemoveConstraint("_temp_Fires", "FK_Fires_leshoz_Leshoz_temp");


            if (Database.ConstraintExists("_temp_Fires", "FK_Fires_Leshoz_temp"))
                Database.RemoveConstraint("_temp_Fires", "FK_Fires_Leshoz_temp");
            #endregion

            #region[удаление лишних рантаймовских констрейнтов, которые будут добавлены на таблицы]

            if (Database.ConstraintExists("Fires", "FK_Fires_Leshoz"))
                Database.RemoveConstraint("Fires", "FK_Fires_Leshoz");

            // Unlike the checks above, these removals run unconditionally, so each named
            // constraint must already exist for the migration to get past this point.
            Database.RemoveConstraint("Fires", "FK_Fires_CodForestry");
            Database.RemoveConstraint("Fires", "FK_Fires_leshoz_Leshoz");
            Database.RemoveConstraint("Les_21_OIP", "FK_Les_21_OIP4_Leshoz");
            Database.RemoveConstraint("Les_22_OIP", "FK_Les_22_OIP4_Leshoz");
            Database.RemoveConstraint("Les_Meteo_Equip", "FK_Les_Meteo_Equip_cod_lesvo");
            Database.RemoveConstraint("Les_Oper_LV", "FK_Oper_lv_Leshoz");
            Database.RemoveConstraint("Yasen.LeshozPart", "FK_Leshoz_cod_leshoz_cod_lesvo");

            if (Database.ConstraintExists("LeshozPart", "FK_LeshozPart_Leshoz"))
                Database.RemoveConstraint("LeshozPart", "FK_LeshozPart_Leshoz");

            // The old primary key has to go here, because a table may hold only one primary key
            // and PK_Leshoz_LeshozId is added further down.
            Database.RemoveConstraint("Leshoz", "PK_LESHOZ");
            #endregion

            #region[добавление года в справочник лесмногства с добавлением значения для старых записей]

            // Either way the result is a NOT NULL Int16 Year column with a Year(GetDate())
            // default. When the column is new, existing rows get the current year. When it already
            // exists, its values move through YearTemp, so a row holding 2011 still holds 2011
            // after the rename.
            if (!Database.ColumnExists("Leshoz", "Year"))
                Database.AddColumn("Leshoz", new Column("Year", ColumnType.Int16(), ColumnProperty.NotNull, "Year(GetDate())"));
            else
            {
                Database.AddColumn("Leshoz", new Column("YearTemp", ColumnType.Int16(), ColumnProperty.NotNull, "Year(GetDate())"));
                Database.ExecuteNonQuery("update Leshoz set YearTemp = Year");
                Database.RemoveColumn("Leshoz", "Year");
                Database.RenameColumn("Leshoz", "YearTemp", "Year");
            } 
            #endregion

            #region[удаление лишних рантайм констрейнтов, старых, которые будут заново добавлены уже на первичный ключ id, а не перечисление компонент]

            // Both Leaseholder keys are re-created later against the new primary key, so any old
            // copies are removed first.
            if (Database.ConstraintExists("Yasen.Leaseholder", "FK_Leaseholder_LeshozId_Leshoz_LeshozId"))
                Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LeshozId_Leshoz_LeshozId");

            if (Database.ConstraintExists("Yasen.Leaseholder", "FK_Leaseholder_LesvoId_Leshoz_LeshozId"))
                Database.RemoveConstraint("Yasen.Leaseholder", "FK_Leaseholder_LesvoId_Leshoz_LeshozId");

            // The index is dropped before LeshozId changes type, then rebuilt as a unique index at
            // the next step.
            Database.RemoveIndex("IX_Leshoz_LeshozId", "Leshoz");

            #endregion

            #region[изменение первичного ключа таблицы на id с добавлением гуидов для записей справочника]
            // Rows without an id receive NewId() first; otherwise the column could not become the
            // primary key at the next steps.
            Database.ExecuteNonQuery("update Leshoz set LeshozId=NewId() where LeshozId is null");
            Database.ChangeColumn("Leshoz", "LeshozId", ColumnType.Guid(), true);
            Database.AddIndex("IX_Leshoz_LeshozId", true, "Leshoz", "LeshozId");
            Database.AddPrimaryKey("PK_Leshoz_LeshozId", "Leshoz", "LeshozId");

            #endregion

            #region[добавление на страые данные столбцов id по лесу и лесковой части]
            // The new Guid columns start out nullable because existing rows have no value until
            // the conversion step fills them.
            Database.AddColumn("Fires", new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));
            Database.AddColumn("Fires", new Column("LesvoId", ColumnType.Guid(), ColumnProperty.Null));

            Database.AddColumn("Les_21_OIP", new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));

            Database.AddColumn("Les_22_OIP", new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));

            Database.AddColumn("Les_Meteo_Equip", new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));

            Database.AddColumn("Les_Oper_LV", new Column("LeshozId", ColumnType.Guid(), ColumnProperty.Null));

            // The old code columns are renamed rather than dropped. The conversion at the end
            // still reads them as LeshozCode and LesvoCode, and renaming frees the name LesvoId
            // for the new Guid column.
            Database.RenameColumn("Yasen.LeshozPart", "LeshozId", "LeshozCode");

            Database.RenameColumn("Yasen.LeshozPart", "LesvoId", "LesvoCode");

            Database.AddColumn("Yasen.LeshozPart", new Column("LesvoId", ColumnType.Guid(), ColumnProperty.Null));
            // As on Leshoz, existing LeshozPart rows get the current year through the column
            // default.
            Database.AddColumn("Yasen.LeshozPart", new Column("Year", ColumnType.Int16(), ColumnProperty.NotNull, "Year(GetDate())"));

            #endregion

             #region[добавление гуидов в базу и словарь для получения гуида лесничества при конвертации старых данных]

             // Collects one "leshoz_lesvo" code per Leshoz row, for example cod_leshoz 05 and
             // cod_lesvo 03 give "05_03", ordered by both codes.
             var list = new List<string>();


             using (var rdr = Database.ExecuteReader("select cod_leshoz + '_' + cod_lesvo as cod_leshoz from Leshoz order by cod_leshoz, cod_lesvo"))
             {
                 while (rdr.Read())
                     list.Add(rdr["cod_leshoz"].ToString());
             }

             var keys = new List<string>();
             // With the "2012_" prefix, "05_03" becomes the key "2012_05_03"; only keys absent
             // from guids are kept.
             list.ForEach(x =>
             {
                 if (!guids.ContainsKey("2012_" + x))
                     keys.Add("2012_" + x);
             });

             var temp = new StringBuilder();

             // For each missing key, one C# assignment line with a freshly generated Guid is
             // written to the console. The generated text is printed only; it is not stored in
             // guids.
             foreach (var key in keys)
                 temp.AppendLine(string.Format("guids[\"{0}\"] = new Guid(\"{1}\");", key, Guid.NewGuid()));

             Console.WriteLine(temp.ToString());

             // Each collected code is passed to getLeshozGuid together with the current calendar
             // year and the connection.
             list.ForEach(x => getLeshozGuid(x, DateTime.Now.Year, Database, false));

             #endregion

            // The raw SQL drops FK_Leaseholder_LeshozId_Leshoz_LeshozId if present, re-adds it on
            // the LesvoId column with ON UPDATE CASCADE, and then runs CHECK CONSTRAINT so the
            // constraint is checked.
            Database.ExecuteNonQuery(string.Format(@"IF  EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[Yasen].[FK_Leaseholder_LeshozId_Leshoz_LeshozId]') AND parent_object_id = OBJECT_ID(N'[Yasen].[Leaseholder]'))
ALTER TABLE [Yasen].[Leaseholder] DROP CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]


ALTER TABLE [Yasen].[Leaseholder]  WITH CHECK ADD  CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId] FOREIGN KEY([LesvoId])
REFERENCES [dbo].[Leshoz] ([LeshozId])
ON UPDATE CASCADE


ALTER TABLE [Yasen].[Leaseholder] CHECK CONSTRAINT [FK_Leaseholder_LeshozId_Leshoz_LeshozId]

"));

            #region[установка внешних ключей на новый первичный ключ]
            // This key is added only when Leaseholder actually has a LesvoId column.
            if (Database.ColumnExists("Yasen.Leaseholder", "LesvoId"))
                Database.AddForeignKey("FK_Leaseholder_LesvoId_Leshoz_LeshozId",
                                       "Yasen.Leaseholder", "LesvoId", "Leshoz", "LeshozId",
                                       ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            // These foreign keys are added before the conversion. Their columns are still all
            // NULL, so adding them succeeds, and every value the conversion writes must then match
            // an existing Leshoz.LeshozId. Fires and Leaseholder use NoAction for both rules; the
            // Les_* tables and LeshozPart pass Cascade as the last rule.
            Database.AddForeignKey("FK_Fires_LeshozId_Leshoz_LeshozId",
                                   "Fires", "LeshozId", "Leshoz", "LeshozId",
                                   ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_Fires_LesvoId_Leshoz_LeshozId",
                                   "Fires", "LesvoId", "Leshoz", "LeshozId",
                                   ForeignKeyConstraint.NoAction, ForeignKeyConstraint.NoAction);
            Database.AddForeignKey("FK_Les_21_OIP_LeshozId_Leshoz_LeshozId",
                                   "Les_21_OIP", "LeshozId", "Leshoz", "LeshozId",
                                   ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Les_22_OIP_LeshozId_Leshoz_LeshozId",
                                   "Les_22_OIP", "LeshozId", "Leshoz", "LeshozId",
                                   ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Les_Meteo_Equip_LeshozId_Leshoz_LeshozId",
                                   "Les_Meteo_Equip", "LeshozId", "Leshoz", "LeshozId",
                                   ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_Les_Oper_LV_LeshozId_Leshoz_LeshozId",
                                   "Les_Oper_LV", "LeshozId", "Leshoz", "LeshozId",
                                   ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade);
            Database.AddForeignKey("FK_LeshozPart_LeshozId_Leshoz_LeshozId",
                                   "Yasen.LeshozPart", "LesvoId", "Leshoz", "LeshozId",
                                   ForeignKeyConstraint.NoAction, ForeignKeyConstraint.Cascade); 
            #endregion

            #region[конвертация тех полей, которые все таки удалось конвертиовать]
           
            //конвертация пожаров
            convertOldLeshozToNew("Fires", "nYear", false, "LeshozId", "cod_leshoz", "'00' as cod_lesvo");
            // Fires is converted twice. The first call fills LeshozId with '00' substituted for
            // the lesvo code. This call fills LesvoId from the real cod_lesvo and passes true
            // instead of false.
            convertOldLeshozToNew("Fires", "nYear", true, "LesvoId", "cod_leshoz", "cod_lesvo");
            //конвертация потужения 21 и 22 формы
            convertOldLeshozToNew("Les_21_OIP", "Year", false, "LeshozId", "id_leshoz", "ISNULL(id_lesvo, '00') as id_lesvo");
            // For the form tables, a NULL id_lesvo is replaced by '00' before the lookup.
            convertOldLeshozToNew("Les_22_OIP", "Year", false, "LeshozId", "id_leshoz", "ISNULL(id_lesvo, '00') as id_lesvo");
            //конвертация метеопостов и операций с лесными верфями
            convertOldLeshozToNew("Les_Meteo_Equip", "Year(date) as date", false, "LeshozId", "id_leshoz", "ISNULL(id_lesvo, '00') as id_lesvo");
            // These tables hold a date rather than a year, so the year comes from Year(date).
            convertOldLeshozToNew("Les_Oper_LV", "Year(date) as date", false, "LeshozId", "id_leshoz", "ISNULL(id_lesvo, '00') as id_lesvo");
            //конвертация паспорта лесничеств
            convertOldLeshozToNew("Yasen.LeshozPart", "Year", false, "LesvoId", "LeshozCode", "LesvoCode");
             #endregion

             #region[установка полей на должный тип]
            // Once conversion has filled the columns, each new Guid column is redefined through
            // ChangeColumn.
            Database.ChangeColumn("Fires", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_21_OIP", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_22_OIP", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_Meteo_Equip", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Les_Oper_LV", "LeshozId", ColumnType.Guid(), true);
            Database.ChangeColumn("Yasen.LeshozPart", "LesvoId", ColumnType.Guid(), true); 
            #endregion

            #region[удаление ненужных полей и так называемых костылей]
            // The unique index covering cod_leshoz must be dropped before that column can be
            // removed. It is then rebuilt with LeshozId in the same position, and uniqueness holds
            // only if the converted ids keep the former combinations distinct.
            Database.RemoveIndex("IX_FIRES_nNumberLes_nYear_cod_leshoz_pri_kpri", "Fires");
            Database.RemoveColumn("Fires", "cod_leshoz");
            Database.AddIndex("IX_FIRES_nNumberLes_nYear_LeshozId_pri_kpri", true, "Fires", "nNumberLes", "nYear", "LeshozId", "pri_kpri");
            Database.RemoveColumn("Fires", "cod_lesvo");
            Database.RemoveColumn("Fires", "CodForestry");

            // The old code columns are dropped last, after every conversion call has read them.
            Database.RemoveColumn("Les_21_OIP", "id_leshoz");
            Database.RemoveColumn("Les_21_OIP", "id_lesvo");

            Database.RemoveColumn("Les_22_OIP", "id_leshoz");
            Database.RemoveColumn("Les_22_OIP", "id_lesvo");


            Database.RemoveColumn("Les_Meteo_Equip", "id_leshoz");
            Database.RemoveColumn("Les_Meteo_Equip", "id_lesvo");

            Database.RemoveColumn("Les_Oper_LV", "id_leshoz");
            Database.RemoveColumn("Les_Oper_LV", "id_lesvo");

            // Removing the renamed codes leaves LesvoId and Year as LeshozPart's only link to
            // Leshoz.
            Database.RemoveColumn("Yasen.LeshozPart", "LeshozCode");
            Database.RemoveColumn("Yasen.LeshozPart", "LesvoCode");
             #endregion
        }
    }
}
