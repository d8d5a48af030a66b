/*
 * Reworks two lookup tables, dbo.Nevisad and dbo.Prich, in one SQL batch. First each table's text
 * columns are altered to varchar(max) for the full name and a bounded varchar for the short name,
 * both not null. Then rows chosen by code get new full and short names. Codes taken out of use are
 * kept and only set to act = 0: Nevisad code 6 and Prich codes 5 and 10.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    [Migration(2410)]
    public class v2410UpdateNevisadPrichTables : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get
            {
                // The parts join into one string that names both lookup tables, each followed by
                // its table name in parentheses.
                return "Обновление справочников " +
                    "\"Причины непринятия мер\" (Nevisad) " +
                    "и \"Причины возникновения пожаров\" (Prich)";
            }
        }

        public void Apply()
        {
            // The ALTER statements come before the updates so that each column already has its new
            // type when the texts are written. Making a column NOT NULL fails in SQL Server if any
            // existing row holds NULL there. Short names must fit the new limits: Nevisad allows
            // 100, and Prich allows 32. The longest Prich short name, 'с иных категорий', is 16
            // characters. An update whose code matches no row changes nothing and raises no error,
            // so a missing code passes silently.
            Database.ExecuteNonQuery(@"alter table dbo.Nevisad alter column name [varchar](max) not null
  go
  
  alter table dbo.Nevisad alter column short_name [varchar](100) not null
  go
  
  update dbo.Nevisad set name = 'Имеется решение о приостановлении тушения лесного пожара в соответствии с законодательством в области защиты населения и территорий от чрезвычайных ситуаций природного и техногенного характера', short_name = 'Тушение нецелесообразно' where kod=1
  update dbo.Nevisad set name = 'Все силы и средства лесопожарных организаций заняты на тушении других лесных пожаров', short_name = 'Все работники ЛПФ заняты' where kod=2
  update dbo.Nevisad set name = 'Осмотр пожара или доставка сил и средств пожаротушения невозможна по метеоусловиям', short_name = 'Метеоусловия' where kod=3
  update dbo.Nevisad set name = 'Доставка сил и средств пожаротушения авиационными методами невозможна из-за отсутствия пригодных площадок для приземления вертолетов и парашютных групп', short_name = 'Отсутствие площадок' where kod=4
  update dbo.Nevisad set name = 'Осмотр пожара или доставка сил и средств пожаротушения невозможна из-за наступления темного времени суток или превышения максимальной продолжительности полетной смены экипажей воздушных судов', short_name = 'Недостаток светлого времени' where kod=5
  update dbo.Nevisad set name = 'Недостаточно сил и средств пожаротушения, привлекаемых в соответствии с законодательством о защите населения и территорий от чрезвычайных ситуаций природного и техногенного характера', short_name = 'Нет активных сил' where kod=7
  update dbo.Nevisad set name = 'Лесной пожар возник на удаленных территориях и наблюдение за его развитием осуществляется с использованием космических средств', short_name = 'Удаленная территория' where kod=8
  update dbo.Nevisad set act = 0 where kod=6

  alter table dbo.Prich alter column pr_name [varchar](max) not null
  go
  
  alter table dbo.Prich alter column pr_sokr [varchar](32) not null
  go
  
 update dbo.Prich set act = 0 where pr_kod in (5, 10)
 update dbo.Prich set pr_name = 'По вине лесопользователей, осуществляющих заготовку и вывозку древесины', pr_sokr = 'л/з' where pr_kod=1
 update dbo.Prich set pr_name = 'В результате проводимого выжигания травы на лесных участках лесного фонда', pr_sokr = 'выжигание травы' where pr_kod=2
 update dbo.Prich set pr_name = 'От гроз', pr_sokr = 'от гроз' where pr_kod=3
 update dbo.Prich set pr_name = 'В результате нарушения гражданами (включая местное население и туристов) Правил пожарной безопасности в лесах', pr_sokr = 'мн' where pr_kod=4
 update dbo.Prich set pr_name = 'По вине поисковых, геодезических, геологических, лесоустроительных и других экспедиций, партий и отрядов, проводящих изыскательские работы в лесах', pr_sokr = 'экспед' where pr_kod=6
 update dbo.Prich set pr_name = 'От железных дорог ', pr_sokr = 'МПС' where pr_kod=7
 update dbo.Prich set pr_name = 'По невыясненным причинам', pr_sokr = 'не выявлено' where pr_kod=8
 update dbo.Prich set pr_name = 'От линий электропередач', pr_sokr = 'ЛЭП' where pr_kod=9
 update dbo.Prich set pr_name = 'Лесной пожар перешел через границу субъекта или государственную границу Российской Федерации', pr_sokr = 'граница' where pr_kod=11
 update dbo.Prich set pr_name = 'Лесной пожар перешел с земель иных категорий', pr_sokr = 'с иных категорий' where pr_kod=12
");
        }

        public void Revert()
        {
        }
    }
}
