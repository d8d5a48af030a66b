/*
 * Rewrites entries of several lookup tables in one SQL batch. It changes short names in dbo.Les,
 * one aircraft name and two deactivations in dbo.Marka, and full and short names in dbo.Spob, and
 * adds a new Spob code 14. It also rewrites five land-category rows in dbo.Prinad. The batch also
 * sets the short name of dbo.Prich code 8 to 'невыявлено', replacing the value that migration 2410
 * wrote there.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2420)]
    public class v2420UpdateDictionariesFromNewPolpDocs : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                // The parts join into one string listing each lookup table by title with its table
                // name in parentheses.
                return "Обновление справочников " +
                    ", \"Целевое назначение леса\" (Les)" +
                    ", \"Способы обнаружения\" (Spob)" +
                    ", \"Воздушные суда\" (Marka)" +
                    ", \"Лесофондодержатели\" (Prinad)";
            }
        }

        public void Apply()
        {
            // The Spob columns are altered before the Spob updates so the new types are in place
            // when the texts are written. Not null makes the ALTER fail if a row holds NULL. The
            // longest new spo_sokr, 'наземное патрулирование', is 23 characters, within the 100
            // limit. Codes dropped from use stay as rows with act = 0: Marka 6 and 28, and Spob 7.
            // Every update selects rows by code, and an unmatched code changes nothing. The insert
            // of Spob code 14 runs without checking whether that code exists. Each Prinad update
            // rewrites five name columns of the row with the given pri_kpri.
            Database.ExecuteNonQuery(@"update dbo.Prich set pr_sokr = 'невыявлено' where pr_kod=8

update dbo.Les set les_sokr = 'защ' where les_kod = 1
update dbo.Les set les_sokr = 'экспл' where les_kod = 2  
update dbo.Les set les_sokr = 'резерв' where les_kod = 3

update dbo.Marka set Marka = 'Бе-200' where MarkaCode = 38
update dbo.Marka set act = 0 where MarkaCode = 6
update dbo.Marka set act = 0 where MarkaCode = 28

alter table dbo.Spob alter column spo_name [varchar](max) not null
go
  
alter table dbo.Spob alter column spo_sokr [varchar](100) not null
go
  
update dbo.Spob set spo_name = 'Наблюдение с пожарных наблюдательных пунктов (вышек, мачт, павильонов и других наблюдательных пунктов)', spo_sokr = 'наблюдательные пункты' where spo_kod=1
update dbo.Spob set spo_name = 'Наземное патрулирование лесов (лесопожарные подразделения и работники лесного хозяйства)', spo_sokr = 'наземное патрулирование' where spo_kod=2
update dbo.Spob set spo_name = 'Лесоавиационные работы  (летчик-наблюдатель с воздушного судна)', spo_sokr = 'лесоавиационные работы' where spo_kod=3
update dbo.Spob set spo_name = 'Лесопользователи', spo_sokr = 'лесопользователи' where spo_kod=4
update dbo.Spob set spo_name = 'По информации от местного населения', spo_sokr = 'МН' where spo_kod=5
update dbo.Spob set spo_name = 'По данным космических средств', spo_sokr = 'ДЗЗ' where spo_kod=10
update dbo.Spob set spo_name = 'По данным системы регистрации молниевых разрядов', spo_sokr = 'СРМР' where spo_kod=11
update dbo.Spob set spo_name = 'Воздушные суда', spo_sokr = 'ВС' where spo_kod=12
update dbo.Spob set spo_name = 'Беспилотные летательные аппараты', spo_sokr = 'БЛА' where spo_kod=13
update dbo.Spob set act = 0 where spo_kod=7

insert into dbo.Spob (spo_kod, spo_name, spo_sokr, act) VALUES (14, 'Видеомониторинг (камеры, установленные на вышках, мачтах и других высотных сооружениях)', 'видеомониторинг', 1)

update dbo.Prinad set pri_name = 'Земли лесного фонда' 
,pri_sokr = 'Земли лесного фонда' 
,pri_namepp = 'Земли лесного фонда'
,pri_sokr7 = 'лес. ф.'
,name_god = 'Земли лесного фонда'
where pri_kpri = 1
  
update dbo.Prinad set pri_name = 'Земли обороны и безопасности' 
,pri_sokr = 'Земли обороны' 
,pri_namepp = 'Земли обороны и безопасности'
,pri_sokr7 = 'оборон.'
,name_god = 'Земли обороны и безопасности'
where pri_kpri = 2
  
update dbo.Prinad set pri_name = 'Земли особо охраняемых природных территорий' 
,pri_sokr = 'Земли ООПТ' 
,pri_namepp = 'Земли особо охраняемых природных территорий'
,pri_sokr7 = 'ос.охр.'
,name_god = 'Земли особо охраняемых природных территорий'
where pri_kpri = 4
  
update dbo.Prinad set pri_name = 'Иные категории земель' 
,pri_sokr = 'Земли иных  категорий' 
,pri_namepp = 'Иные категории земель'
,pri_sokr7 = 'проч.'
,name_god = 'Иные категории земель'
where pri_kpri = 7
  
update dbo.Prinad set pri_name = 'Земли населенных пунктов' 
,pri_sokr = 'Земли населенных пунктов' 
,pri_namepp = 'Земли населенных пунктов'
,pri_sokr7 = 'насел.п'
,name_god = 'Земли населенных пунктов'
where pri_kpri = 14
");
        }

        public void Revert()
        {
        }
    }
}
