/*
 * Inserts abonents for Buryatia and Yakutia, each only when its cVip is absent. Parents are
 * chained through literal ids: '14000' goes under '9875412365' and '13000' under '3098740059', the
 * ids that migration 530 gives to districts 99004 and 99005. Each child names its parent's literal
 * id, so the inserts must run in the order shown.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(610)]
    public class v610AddAbonYakutBuryat : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление абонентов Якутии и Бурятии"; }
        }

        public void Apply()
        {
            Database.ExecuteNonQuery(@"
if not exists(select id from _Abonent where cVip='14000')
	insert into _Abonent (id, cVip, nGroupId, cName, idParent) values ('=bl#8U3Z}В', '14000', NULL, 'Республика Бурятия', '9875412365')
if not exists(select id from _Abonent where cVip='14121')
	insert into _Abonent (id, cVip, nGroupId, cName, idParent) values ('=bkщшs3ZНР', '14121', 29, 'Забайкальская а\б', '=bl#8U3Z}В')
if not exists(select id from _Abonent where cVip='14126')
	insert into _Abonent (id, cVip, nGroupId, cName, idParent) values ('=bljСФ3ZQг', '14126', 10, 'Воздушное судно (З)', '=bkщшs3ZНР')

if not exists(select id from _Abonent where cVip='13000')
	insert into _Abonent (id, cVip, nGroupId, cName, idParent) values ('AUpхyд3bй{', '13000', NULL, 'Республика Саха', '3098740059')
if not exists(select id from _Abonent where cVip='13001')
	insert into _Abonent (id, cVip, nGroupId, cName, idParent) values ('AUqAYи3bLЪ', '13001', 43, 'Якутская а/б', 'AUpхyд3bй{')
");
            // The cName condition limits each cVip change to the named region row. In migration
            // 580, '37001' is the abonent put into group Кемерово.УЛХ, and any row with a
            // different cName keeps that code.
            Database.ExecuteNonQuery(@"
update _Abonent set cVip='37000' where cVip='37001' and cName = 'Кемеровская область'
update _Abonent set cVip='41000' where cVip='41001' and cName = 'Ленинградская область'
");
        }

        public void Revert()
        {

        }
    }
}
