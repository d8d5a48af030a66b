/*
 * Adds a nullable char(8) Oktmo column to dbo.Ter and fills it for the territory rows of 2014 and
 * 2015, choosing each value by the row's ter code. The class name and its summary describe
 * different things, and the code itself only adds and fills this one column. Apply sends
 * everything as one SQL text: the ALTER first, then one UPDATE per code and year. Rows for other
 * years, or with ter codes not listed, keep NULL. Revert drops the column, which discards all the
 * values filled in here.
 */
using ELNOVIK.Migrator.Framework;
using Torsalin.Common;
using ELNOVIK.Migrator.Providers;

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// Добавление ОКТМО в таблицу субъектов
    /// </summary>
    [Migration(2340)]
    public class V2340AddEmergencyPolp1Tables : IMigration
    {
        /// <summary>
        /// All SQL from Apply and Revert runs through this provider, so it must be set before
        /// either method is called.
        /// </summary>
        public ITransformationProvider Database { get; set; }

        /// <summary>
        /// The caption is the same text as the class summary.
        /// </summary>
        public string Name
        {
            get { return "Добавление ОКТМО в таблицу субъектов"; }
        }

        /// <summary>
        /// Apply does not check whether Oktmo already exists, so running it on a table that has the
        /// column makes the ALTER TABLE fail, and none of the updates run after that.
        /// </summary>
        public void Apply()
        {
            
            // GO separates the ALTER from the updates because SQL Server compiles a batch as a
            // whole and would reject updates that name a column not yet present. Most rows follow
            // one pattern: the two-character ter code followed by six zeros, which fills char(8)
            // exactly. For example, ter '01' gives '01000000' and ter '99' gives '99000000'. Two
            // five-character codes break the pattern: '71100' gets '71800000' and '71140' gets
            // '71900000'. ter is compared as a string, so '01' and '1' do not match each other. An
            // UPDATE that matches no row changes nothing and raises no error, and one that matches
            // several rows with the same ter and year sets the same value on each. The 2015 block
            // repeats the 2014 mapping, and changing a code means editing both blocks.
            Database.ExecuteNonQuery(string.Format(@"ALTER TABLE [dbo].[Ter] ADD [Oktmo] char(8) NULL
GO

update dbo.Ter set Oktmo = '01000000' where ter='01' and year = 2014
update dbo.Ter set Oktmo = '10000000' where ter='10' and year = 2014
update dbo.Ter set Oktmo = '11000000' where ter='11' and year = 2014
update dbo.Ter set Oktmo = '12000000' where ter='12' and year = 2014
update dbo.Ter set Oktmo = '14000000' where ter='14' and year = 2014
update dbo.Ter set Oktmo = '15000000' where ter='15' and year = 2014
update dbo.Ter set Oktmo = '17000000' where ter='17' and year = 2014
update dbo.Ter set Oktmo = '18000000' where ter='18' and year = 2014
update dbo.Ter set Oktmo = '19000000' where ter='19' and year = 2014
update dbo.Ter set Oktmo = '20000000' where ter='20' and year = 2014
update dbo.Ter set Oktmo = '99000000' where ter='99' and year = 2014
update dbo.Ter set Oktmo = '76000000' where ter='76' and year = 2014
update dbo.Ter set Oktmo = '24000000' where ter='24' and year = 2014
update dbo.Ter set Oktmo = '25000000' where ter='25' and year = 2014
update dbo.Ter set Oktmo = '83000000' where ter='83' and year = 2014
update dbo.Ter set Oktmo = '27000000' where ter='27' and year = 2014
update dbo.Ter set Oktmo = '29000000' where ter='29' and year = 2014
update dbo.Ter set Oktmo = '30000000' where ter='30' and year = 2014
update dbo.Ter set Oktmo = '91000000' where ter='91' and year = 2014
update dbo.Ter set Oktmo = '32000000' where ter='32' and year = 2014
update dbo.Ter set Oktmo = '33000000' where ter='33' and year = 2014
update dbo.Ter set Oktmo = '34000000' where ter='34' and year = 2014
update dbo.Ter set Oktmo = '03000000' where ter='03' and year = 2014
update dbo.Ter set Oktmo = '04000000' where ter='04' and year = 2014
update dbo.Ter set Oktmo = '37000000' where ter='37' and year = 2014
update dbo.Ter set Oktmo = '38000000' where ter='38' and year = 2014
update dbo.Ter set Oktmo = '41000000' where ter='41' and year = 2014
update dbo.Ter set Oktmo = '42000000' where ter='42' and year = 2014
update dbo.Ter set Oktmo = '44000000' where ter='44' and year = 2014
update dbo.Ter set Oktmo = '46000000' where ter='46' and year = 2014
update dbo.Ter set Oktmo = '47000000' where ter='47' and year = 2014
update dbo.Ter set Oktmo = '22000000' where ter='22' and year = 2014
update dbo.Ter set Oktmo = '49000000' where ter='49' and year = 2014
update dbo.Ter set Oktmo = '50000000' where ter='50' and year = 2014
update dbo.Ter set Oktmo = '52000000' where ter='52' and year = 2014
update dbo.Ter set Oktmo = '53000000' where ter='53' and year = 2014
update dbo.Ter set Oktmo = '54000000' where ter='54' and year = 2014
update dbo.Ter set Oktmo = '56000000' where ter='56' and year = 2014
update dbo.Ter set Oktmo = '57000000' where ter='57' and year = 2014
update dbo.Ter set Oktmo = '05000000' where ter='05' and year = 2014
update dbo.Ter set Oktmo = '58000000' where ter='58' and year = 2014
update dbo.Ter set Oktmo = '79000000' where ter='79' and year = 2014
update dbo.Ter set Oktmo = '84000000' where ter='84' and year = 2014
update dbo.Ter set Oktmo = '80000000' where ter='80' and year = 2014
update dbo.Ter set Oktmo = '81000000' where ter='81' and year = 2014
update dbo.Ter set Oktmo = '82000000' where ter='82' and year = 2014
update dbo.Ter set Oktmo = '26000000' where ter='26' and year = 2014
update dbo.Ter set Oktmo = '85000000' where ter='85' and year = 2014
update dbo.Ter set Oktmo = '86000000' where ter='86' and year = 2014
update dbo.Ter set Oktmo = '87000000' where ter='87' and year = 2014
update dbo.Ter set Oktmo = '88000000' where ter='88' and year = 2014
update dbo.Ter set Oktmo = '89000000' where ter='89' and year = 2014
update dbo.Ter set Oktmo = '98000000' where ter='98' and year = 2014
update dbo.Ter set Oktmo = '90000000' where ter='90' and year = 2014
update dbo.Ter set Oktmo = '92000000' where ter='92' and year = 2014
update dbo.Ter set Oktmo = '93000000' where ter='93' and year = 2014
update dbo.Ter set Oktmo = '95000000' where ter='95' and year = 2014
update dbo.Ter set Oktmo = '60000000' where ter='60' and year = 2014
update dbo.Ter set Oktmo = '61000000' where ter='61' and year = 2014
update dbo.Ter set Oktmo = '36000000' where ter='36' and year = 2014
update dbo.Ter set Oktmo = '63000000' where ter='63' and year = 2014
update dbo.Ter set Oktmo = '64000000' where ter='64' and year = 2014
update dbo.Ter set Oktmo = '65000000' where ter='65' and year = 2014
update dbo.Ter set Oktmo = '66000000' where ter='66' and year = 2014
update dbo.Ter set Oktmo = '07000000' where ter='07' and year = 2014
update dbo.Ter set Oktmo = '68000000' where ter='68' and year = 2014
update dbo.Ter set Oktmo = '28000000' where ter='28' and year = 2014
update dbo.Ter set Oktmo = '69000000' where ter='69' and year = 2014
update dbo.Ter set Oktmo = '70000000' where ter='70' and year = 2014
update dbo.Ter set Oktmo = '71000000' where ter='71' and year = 2014
update dbo.Ter set Oktmo = '94000000' where ter='94' and year = 2014
update dbo.Ter set Oktmo = '73000000' where ter='73' and year = 2014
update dbo.Ter set Oktmo = '08000000' where ter='08' and year = 2014
update dbo.Ter set Oktmo = '71800000' where ter='71100' and year = 2014
update dbo.Ter set Oktmo = '75000000' where ter='75' and year = 2014
update dbo.Ter set Oktmo = '96000000' where ter='96' and year = 2014
update dbo.Ter set Oktmo = '97000000' where ter='97' and year = 2014
update dbo.Ter set Oktmo = '77000000' where ter='77' and year = 2014
update dbo.Ter set Oktmo = '71900000' where ter='71140' and year = 2014
update dbo.Ter set Oktmo = '78000000' where ter='78' and year = 2014
update dbo.Ter set Oktmo = '40000000' where ter='40' and year = 2014


update dbo.Ter set Oktmo = '01000000' where ter='01' and year = 2015
update dbo.Ter set Oktmo = '10000000' where ter='10' and year = 2015
update dbo.Ter set Oktmo = '11000000' where ter='11' and year = 2015
update dbo.Ter set Oktmo = '12000000' where ter='12' and year = 2015
update dbo.Ter set Oktmo = '14000000' where ter='14' and year = 2015
update dbo.Ter set Oktmo = '15000000' where ter='15' and year = 2015
update dbo.Ter set Oktmo = '17000000' where ter='17' and year = 2015
update dbo.Ter set Oktmo = '18000000' where ter='18' and year = 2015
update dbo.Ter set Oktmo = '19000000' where ter='19' and year = 2015
update dbo.Ter set Oktmo = '20000000' where ter='20' and year = 2015
update dbo.Ter set Oktmo = '99000000' where ter='99' and year = 2015
update dbo.Ter set Oktmo = '76000000' where ter='76' and year = 2015
update dbo.Ter set Oktmo = '24000000' where ter='24' and year = 2015
update dbo.Ter set Oktmo = '25000000' where ter='25' and year = 2015
update dbo.Ter set Oktmo = '83000000' where ter='83' and year = 2015
update dbo.Ter set Oktmo = '27000000' where ter='27' and year = 2015
update dbo.Ter set Oktmo = '29000000' where ter='29' and year = 2015
update dbo.Ter set Oktmo = '30000000' where ter='30' and year = 2015
update dbo.Ter set Oktmo = '91000000' where ter='91' and year = 2015
update dbo.Ter set Oktmo = '32000000' where ter='32' and year = 2015
update dbo.Ter set Oktmo = '33000000' where ter='33' and year = 2015
update dbo.Ter set Oktmo = '34000000' where ter='34' and year = 2015
update dbo.Ter set Oktmo = '03000000' where ter='03' and year = 2015
update dbo.Ter set Oktmo = '04000000' where ter='04' and year = 2015
update dbo.Ter set Oktmo = '37000000' where ter='37' and year = 2015
update dbo.Ter set Oktmo = '38000000' where ter='38' and year = 2015
update dbo.Ter set Oktmo = '41000000' where ter='41' and year = 2015
update dbo.Ter set Oktmo = '42000000' where ter='42' and year = 2015
update dbo.Ter set Oktmo = '44000000' where ter='44' and year = 2015
update dbo.Ter set Oktmo = '46000000' where ter='46' and year = 2015
update dbo.Ter set Oktmo = '47000000' where ter='47' and year = 2015
update dbo.Ter set Oktmo = '22000000' where ter='22' and year = 2015
update dbo.Ter set Oktmo = '49000000' where ter='49' and year = 2015
update dbo.Ter set Oktmo = '50000000' where ter='50' and year = 2015
update dbo.Ter set Oktmo = '52000000' where ter='52' and year = 2015
update dbo.Ter set Oktmo = '53000000' where ter='53' and year = 2015
update dbo.Ter set Oktmo = '54000000' where ter='54' and year = 2015
update dbo.Ter set Oktmo = '56000000' where ter='56' and year = 2015
update dbo.Ter set Oktmo = '57000000' where ter='57' and year = 2015
update dbo.Ter set Oktmo = '05000000' where ter='05' and year = 2015
update dbo.Ter set Oktmo = '58000000' where ter='58' and year = 2015
update dbo.Ter set Oktmo = '79000000' where ter='79' and year = 2015
update dbo.Ter set Oktmo = '84000000' where ter='84' and year = 2015
update dbo.Ter set Oktmo = '80000000' where ter='80' and year = 2015
update dbo.Ter set Oktmo = '81000000' where ter='81' and year = 2015
update dbo.Ter set Oktmo = '82000000' where ter='82' and year = 2015
update dbo.Ter set Oktmo = '26000000' where ter='26' and year = 2015
update dbo.Ter set Oktmo = '85000000' where ter='85' and year = 2015
update dbo.Ter set Oktmo = '86000000' where ter='86' and year = 2015
update dbo.Ter set Oktmo = '87000000' where ter='87' and year = 2015
update dbo.Ter set Oktmo = '88000000' where ter='88' and year = 2015
update dbo.Ter set Oktmo = '89000000' where ter='89' and year = 2015
update dbo.Ter set Oktmo = '98000000' where ter='98' and year = 2015
update dbo.Ter set Oktmo = '90000000' where ter='90' and year = 2015
update dbo.Ter set Oktmo = '92000000' where ter='92' and year = 2015
update dbo.Ter set Oktmo = '93000000' where ter='93' and year = 2015
update dbo.Ter set Oktmo = '95000000' where ter='95' and year = 2015
update dbo.Ter set Oktmo = '60000000' where ter='60' and year = 2015
update dbo.Ter set Oktmo = '61000000' where ter='61' and year = 2015
update dbo.Ter set Oktmo = '36000000' where ter='36' and year = 2015
update dbo.Ter set Oktmo = '63000000' where ter='63' and year = 2015
update dbo.Ter set Oktmo = '64000000' where ter='64' and year = 2015
update dbo.Ter set Oktmo = '65000000' where ter='65' and year = 2015
update dbo.Ter set Oktmo = '66000000' where ter='66' and year = 2015
update dbo.Ter set Oktmo = '07000000' where ter='07' and year = 2015
update dbo.Ter set Oktmo = '68000000' where ter='68' and year = 2015
update dbo.Ter set Oktmo = '28000000' where ter='28' and year = 2015
update dbo.Ter set Oktmo = '69000000' where ter='69' and year = 2015
update dbo.Ter set Oktmo = '70000000' where ter='70' and year = 2015
update dbo.Ter set Oktmo = '71000000' where ter='71' and year = 2015
update dbo.Ter set Oktmo = '94000000' where ter='94' and year = 2015
update dbo.Ter set Oktmo = '73000000' where ter='73' and year = 2015
update dbo.Ter set Oktmo = '08000000' where ter='08' and year = 2015
update dbo.Ter set Oktmo = '71800000' where ter='71100' and year = 2015
update dbo.Ter set Oktmo = '75000000' where ter='75' and year = 2015
update dbo.Ter set Oktmo = '96000000' where ter='96' and year = 2015
update dbo.Ter set Oktmo = '97000000' where ter='97' and year = 2015
update dbo.Ter set Oktmo = '77000000' where ter='77' and year = 2015
update dbo.Ter set Oktmo = '71900000' where ter='71140' and year = 2015
update dbo.Ter set Oktmo = '78000000' where ter='78' and year = 2015
update dbo.Ter set Oktmo = '40000000' where ter='40' and year = 2015

"));

        }

        /// <summary>
        /// Revert removes the column without checking first whether it exists, so it expects Apply
        /// to have added it. Because the values live only in that column, dropping it loses them,
        /// and running Apply again fills them from the same fixed list.
        /// </summary>
        public void Revert()
        {
            // dbo is given explicitly, while FireFightingFormation in V2270 lives in the Galretia
            // schema.
            Database.RemoveColumn(new SchemaQualifiedObjectName {Name = "Ter", Schema = "dbo"}, "Oktmo");
        }
    }
}
