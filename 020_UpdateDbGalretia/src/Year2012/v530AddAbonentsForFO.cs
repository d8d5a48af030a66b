/*
 * Builds a federal-district level in the _Abonent hierarchy. For each district code in the 99xxx
 * range, Apply inserts a row only when that cVip is absent. It then points the listed region
 * abonents' idParent at that row, finding the row again by cVip. Because the parent is found by
 * cVip rather than by the literal id, a district row that already existed under another id still
 * becomes the parent. Revert deletes every row whose cVip starts with '99' and clears idParent on
 * every cVip ending in '000'.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(530)]
    public class v530AddAbonentsForFO : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление абонентов федеральных округов"; }
        }

        public void Apply()
        {

            // The batch depends on its order. '18000' is inserted before the update that parents
            // it to 99005. '60001' and '73001' are renamed to '60000' and '73000' before the 99006
            // and 99007 updates select them by the new codes. Row '18122' is parented by the
            // literal id '9898657098', so it gets that value even if '18000' already existed under
            // a different id.
            Database.ExecuteNonQuery(@"
if not exists(select id from _Abonent where cVip='99004')
	insert into _Abonent (id, cVip, cName) values ('9875412365', '99004', 'Сибирский федеральный округ')
update _Abonent set idParent=(select id from _Abonent where cVip='99004') where cVip in ('00000','10000','09000','14000', '15000', '12000', '52000', '37000')

if not exists(select id from _Abonent where cVip='99002')
	insert into _Abonent (id, cVip, cName) values ('3659710540', '99002', 'Уральский федеральный округ')
update _Abonent set idParent=(select id from _Abonent where cVip='99002') where cVip in ('08000','06000','25000')

if not exists(select id from _Abonent where cVip='99001')
	insert into _Abonent (id, cVip, cName) values ('6506005871', '99001', 'Центральный федеральный округ')
update _Abonent set idParent=(select id from _Abonent where cVip='99001') where cVip in ('24000','03000')

if not exists(select id from _Abonent where cVip='99003')
	insert into _Abonent (id, cVip, cName) values ('6587415987', '99003', 'С.-западный федеральный округ')
update _Abonent set idParent=(select id from _Abonent where cVip='99003') where cVip in ('41000', '04000')

if not exists(select id from _Abonent where cVip='99005')
	insert into _Abonent (id, cVip, cName) values ('3098740059', '99005', 'Дальневост. федеральный округ')
if not exists(select id from _Abonent where cVip='18000')
	insert into _Abonent (id, cVip, cName) values ('9898657098', '18000', 'Приморский край')
update _Abonent set idParent=(select id from _Abonent where cVip='99005') where cVip in ('13000', '18000')
update _Abonent set idParent='9898657098' where cVip='18122'

update _Abonent set cVip='60000' where cVip='60001'
update _Abonent set cVip='73000' where cVip='73001'
update _Abonent set idParent='5ЩNyпР4ЙбV' where cVip='03040'
delete from _Abonent where cVip='00166'

if not exists(select id from _Abonent where cVip='99006')
	insert into _Abonent (id, cVip, cName) values ('1254993308', '99006', 'Южный федеральный округ')
update _Abonent set idParent=(select id from _Abonent where cVip='99006') where cVip in ('60000')

if not exists(select id from _Abonent where cVip='99007')
	insert into _Abonent (id, cVip, cName) values ('9771156842', '99007', 'Приволжский федеральный округ')
update _Abonent set idParent=(select id from _Abonent where cVip='99007') where cVip in ('73000')
");
        }

        public void Revert()
        {
            // The '000' suffix test reaches every region-level code, for example '14000' and
            // '60000', whichever migration set their parent.
            Database.ExecuteNonQuery(@"
delete from _Abonent where left(cVip,2) = '99'
update _Abonent set idParent=NULL where right(cVip,3)='000'
");
        }


    }
}
