/*
 * Replaces every RNK row whose TerId is '65' with a fixed list of codes and names, while the
 * foreign key from Fires.rn_kod to RNK is out of the way. First the key is dropped so that fires
 * pointing at old rows cannot block the delete. Then the rows are deleted, the TrackChange_RNK
 * trigger is disabled if it exists, and the new rows are inserted in one batch. Finally the
 * foreign key is created again. Each step relies on the one before it having run, so the order
 * must be kept.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(370)]
    public class v370AddRNKForEburg : IMigration
    {
        /// <summary>
        /// Every statement in this migration goes through this provider, so it must be assigned
        /// before Apply runs.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// A description returned to the framework. It does not affect what Apply does.
        /// </summary>
        public string Name
        {
            get { return "Добавление районов для Свердловской области"; }
        }

        /// <summary>
        /// The existence check, the removal and the final AddForeignKey use the same constraint
        /// name. A second run therefore drops the key made by the first run before it deletes rows
        /// again.
        /// </summary>
        public void Apply()
        {
            // Checked first so that a database which never had this key, or lost it earlier, does
            // not make RemoveConstraint fail. The table is named without a schema here and in the
            // calls below.
            if (Database.ConstraintExists(new SchemaQualifiedObjectName { Name = "Fires" }, "FK_Fires_rn_kod_RNK"))
                Database.RemoveConstraint(new SchemaQualifiedObjectName { Name = "Fires" }, "FK_Fires_rn_kod_RNK");

            // Clears the previous list for TerId '65' before the inserts, so running Apply again
            // yields the same rows instead of duplicates. Rows with any other TerId are untouched.
            // This must come after the key is gone, because Fires rows could still reference these
            // codes.
            Database.ExecuteNonQuery("delete from RNK where TerId='65'");

            // The trigger is looked up in sys.triggers by name, so the statement is skipped where
            // the trigger does not exist. It runs after the delete, so the delete still goes
            // through the trigger if it is present, and only the inserts below run with it
            // disabled. Nothing in this migration enables it again.
            Database.ExecuteNonQuery(@"
if exists (select * from sys.triggers where name='TrackChange_RNK')
	Disable TRIGGER TrackChange_RNK on RNK;");

            // All inserts go to the server in a single call as one batch. Each row carries an
            // 11-character rn_kod, a display name, act '1' and TerId '65', the same TerId the
            // delete above targets. For example, the first row adds code '65403000000' with act
            // '1' and TerId '65'. Every value, act included, is written as a string literal, and
            // SQL Server converts it to the column's type on insert where needed.
            Database.ExecuteNonQuery(@"
insert into RNK (rn_kod,rn_name, act, TerId) Values('65403000000','г. Алапаевск','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65201553000','Алапаевское МО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65201556000','Махневское МО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65202000000','Артемовский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65409000000','Асбестовский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65409562000','Малышевский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65409567000','Рефтинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65412000000','Березовский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65420000000','Верхняя Пышма ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65420505000','Среднеуральск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65482000000','Полевской ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65484000000','Ревда ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65484503000','Дегтярск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65236000000','Режевской ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65540000000','Новоуральский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65542000000','город Лесной ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65241000000','Сысертский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65241503000','Арамильский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65401000000','г. Екатеринбург','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65468000000','Красноуфимск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65224000000','Красноуфимский МО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65204000000','Ачитский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65211000000','Верхне-Салдинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65572000000','ЗАТО Свободный ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65477000000','Нижняя Салда ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65492000000','Серовский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65238000000','Сосьвинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65215000000','Гаринский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65233000000','Пышминский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65440000000','Камышловский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65223000000','Камышловский МР','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65223815000','Галкинское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65223805000','Восточное СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65223830000','Калиновское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65223820000','Зареченское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65223855000','Обуховское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65248000000','Тавдинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65245000000','Таборинский МР','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65245850000','Унже-Павинское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65245840000','Таборинское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65245815000','Кузнецовское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65229000000','Новолялинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65212000000','Верхотурский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65432000000','Ирбит ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65218000000','Ирбитское ПО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65208000000','Байкаловский МР','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65208825000','Краснополянское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65208805000','Баженовское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65208806000','Байкаловское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65254000000','Туринский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65239000000','Слободо-Туринский МР','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65239855000','Сладковское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65239840000','Ницинское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65239860000','Слободо-Туринское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65239870000','Усть-Ницинское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65480000000','Первоуральск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65257000000','Шалинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65257554000','Староуткинск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65249000000','Талицкий ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65250000000','Тугулымский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65203000000','Артинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228558000','Бисертский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228000000','Нижнесергинский МР','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228504000','Михайловское ГП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228501000','Нижнесергинское ГП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228563000','Верхнесергинское ГП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228574000','Дружинино ГП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228554000','Атиг ГП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65228820000','Кленовское СП','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65456000000','Краснотурьинск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65445000000','Карпинск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65445503000','Волчанский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65470000000','Кушвинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65470503000','Верхняя Тура ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65460000000','Красноуральск ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65476000000','Нижний Тагил ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65232000000','Горноуральский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65227000000','Невьянский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65227562000','Верх-Нейвинский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65453000000','Кировградский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65453503000','Верхний Тагил ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65209000000','Белоярский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65209555000','Верхнее Дуброво ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65570000000','Поселок Уральский МО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65426000000','Заречный ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65494000000','Сухой Лог ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65210000000','Богданович ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65448000000','Качканарский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65478000000','Нижнетуринский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65490000000','Североуральский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65428000000','Ивдельский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65428561000','Пелым ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65436000000','Каменск-Уральский ГО','1','65')
insert into RNK (rn_kod,rn_name, act, TerId) Values('65222000000','Каменский ГО','1','65')
");

            // Recreated only after the new rows exist, so Fires rows whose rn_kod matches one of
            // the inserted codes have a target in RNK. The key links Fires.rn_kod to RNK.rn_kod,
            // one column to one column, and uses the same name that the check at the top of Apply
            // looks for.
            Database.AddForeignKey("FK_Fires_rn_kod_RNK", new SchemaQualifiedObjectName { Name = "Fires" }, new string[] { "rn_kod" }, new SchemaQualifiedObjectName { Name = "RNK" }, new string[] { "rn_kod" });
        }

        public void Revert()
        {
            
        }
    }
}
