/*
 * Registers migration step 1080 with the migrator runner, which uses the attribute's number to
 * place the step among the others. Apply makes no change. Revert issues one Database.Delete call
 * for each pair of cod_leshoz and cod_lesvo against the Leshoz table: 483 calls over 96 distinct
 * cod_leshoz codes, grouped into seven blocks by code prefix. The calls share nothing but the
 * Database object, and no two of them name the same pair, so the end state does not depend on
 * their order. Any row whose pair is not listed stays in the table, including rows in the gaps
 * some codes leave between cod_lesvo values.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(1080)]
    public partial class v1080 : IMigration
    {
        /// <summary>
        /// The rows this step inserted (the Leshoz units of the Far East district) are not in the source,
        /// so Apply has nothing to add; Revert still removes them where an older database holds them.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Removes the listed rows one pair at a time. Each call passes the table name and a
        /// condition text that needs both codes to match. A pair that matches no row deletes
        /// nothing, so a second Revert finds nothing left to remove. The codes are written as
        /// quoted text with their leading zeros. If '06801' and '00' were not kept five and two
        /// characters wide, the string comparison would select different values. Every cod_leshoz
        /// group here includes cod_lesvo '00'. A condition naming only cod_leshoz would also remove
        /// the cod_lesvo values this list leaves out.
        /// </summary>
        public void Revert()
        {
            // First block: cod_leshoz 06801 through 06818, 18 codes and 110 calls. Each code is
            // listed with an unbroken run of cod_lesvo values starting at '00'. 06801 covers '00'
            // to '04', which is five rows.
            Database.Delete("Leshoz", "cod_leshoz='06801' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06801' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06801' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06801' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06801' and cod_lesvo='04'");
            // 06802 follows the same pattern as 06801, '00' to '04', five calls.
            Database.Delete("Leshoz", "cod_leshoz='06802' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06802' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06802' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06802' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06802' and cod_lesvo='04'");
            // 06803 stops at '03', so a row 06803/'04', if one exists, is not deleted here.
            Database.Delete("Leshoz", "cod_leshoz='06803' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06803' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06803' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06803' and cod_lesvo='03'");
            // 06804 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06804' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06804' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06804' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06804' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06804' and cod_lesvo='04'");
            // 06805 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06805' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06805' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06805' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06805' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06805' and cod_lesvo='04'");
            // 06806 and 06807 each stop at '03', four calls apiece.
            Database.Delete("Leshoz", "cod_leshoz='06806' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06806' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06806' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06806' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06807' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06807' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06807' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06807' and cod_lesvo='03'");
            // 06808 runs to '06', seven calls, the longest run so far in this block.
            Database.Delete("Leshoz", "cod_leshoz='06808' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06808' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06808' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06808' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06808' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06808' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06808' and cod_lesvo='06'");
            // 06809 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06809' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06809' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06809' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06809' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06809' and cod_lesvo='04'");
            // 06810 runs to '05', six calls.
            Database.Delete("Leshoz", "cod_leshoz='06810' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06810' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06810' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06810' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06810' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06810' and cod_lesvo='05'");
            // 06811 runs to '07', eight calls.
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='06811' and cod_lesvo='07'");
            // 06812 has six calls, '00' to '05'.
            Database.Delete("Leshoz", "cod_leshoz='06812' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06812' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06812' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06812' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06812' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06812' and cod_lesvo='05'");
            // 06813 and 06814 each have five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06813' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06813' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06813' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06813' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06813' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06814' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06814' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06814' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06814' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06814' and cod_lesvo='04'");
            // 06815 is one of two codes that reach cod_lesvo '10', for 11 calls in all. The values
            // are two-character strings, so '10' comes after '09' here and also in a text sort.
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='07'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='08'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='09'");
            Database.Delete("Leshoz", "cod_leshoz='06815' and cod_lesvo='10'");
            // 06816 matches 06815 exactly, '00' through '10', 11 calls.
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='07'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='08'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='09'");
            Database.Delete("Leshoz", "cod_leshoz='06816' and cod_lesvo='10'");
            // 06817 runs to '08', nine calls.
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='07'");
            Database.Delete("Leshoz", "cod_leshoz='06817' and cod_lesvo='08'");
            // 06818 closes the first block with five calls. The block's counts
            // 5+5+4+5+5+4+4+7+5+6+8+6+5+5+11+11+9+5 add up to 110.
            Database.Delete("Leshoz", "cod_leshoz='06818' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06818' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06818' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06818' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06818' and cod_lesvo='04'");
            // Second block: cod_leshoz 09601 through 09606, 28 calls. It sits between the 068 and
            // 069 prefixes, so the listing is not in numeric order. This does not change the
            // result, because no two calls share a key pair. 09601 runs to '05', six calls.
            Database.Delete("Leshoz", "cod_leshoz='09601' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='09601' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='09601' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='09601' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='09601' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='09601' and cod_lesvo='05'");
            // 09602 and 09603 each have five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='09602' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='09602' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='09602' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='09602' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='09602' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='09603' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='09603' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='09603' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='09603' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='09603' and cod_lesvo='04'");
            // 09604 is the shortest run in this block, '00' to '02', three calls.
            Database.Delete("Leshoz", "cod_leshoz='09604' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='09604' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='09604' and cod_lesvo='02'");
            // 09605 runs to '03', four calls.
            Database.Delete("Leshoz", "cod_leshoz='09605' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='09605' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='09605' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='09605' and cod_lesvo='03'");
            // 09606 has five calls. The block total is 6+5+5+3+4+5 = 28.
            Database.Delete("Leshoz", "cod_leshoz='09606' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='09606' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='09606' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='09606' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='09606' and cod_lesvo='04'");
            // Third block: cod_leshoz 06901 through 06907, 34 calls. Every code has a run without
            // gaps starting at '00'. 06901 runs to '03'.
            Database.Delete("Leshoz", "cod_leshoz='06901' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06901' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06901' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06901' and cod_lesvo='03'");
            // 06902 has three calls, '00' to '02'.
            Database.Delete("Leshoz", "cod_leshoz='06902' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06902' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06902' and cod_lesvo='02'");
            // 06903 runs to '06', seven calls.
            Database.Delete("Leshoz", "cod_leshoz='06903' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06903' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06903' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06903' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06903' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06903' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06903' and cod_lesvo='06'");
            // 06904 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06904' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06904' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06904' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06904' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06904' and cod_lesvo='04'");
            // 06905 also runs to '06', seven calls.
            Database.Delete("Leshoz", "cod_leshoz='06905' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06905' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06905' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06905' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06905' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06905' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06905' and cod_lesvo='06'");
            // 06906 and 06907 each stop at '03'. The block total is 4+3+7+5+7+4+4 = 34.
            Database.Delete("Leshoz", "cod_leshoz='06906' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06906' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06906' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06906' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06907' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06907' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06907' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06907' and cod_lesvo='03'");
            // Fourth block: cod_leshoz 07001 through 07007, 35 calls with no gaps. 07001 runs to
            // '03'.
            Database.Delete("Leshoz", "cod_leshoz='07001' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07001' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07001' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07001' and cod_lesvo='03'");
            // 07002 runs to '08', nine calls, the longest run in this block.
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='07'");
            Database.Delete("Leshoz", "cod_leshoz='07002' and cod_lesvo='08'");
            // 07003 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='07003' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07003' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07003' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07003' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07003' and cod_lesvo='04'");
            // 07004 has four calls, '00' to '03'.
            Database.Delete("Leshoz", "cod_leshoz='07004' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07004' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07004' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07004' and cod_lesvo='03'");
            // 07005 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='07005' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07005' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07005' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07005' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07005' and cod_lesvo='04'");
            // 07006 and 07007 each stop at '03'. The block total is 4+9+5+4+5+4+4 = 35.
            Database.Delete("Leshoz", "cod_leshoz='07006' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07006' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07006' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07006' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07007' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07007' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07007' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07007' and cod_lesvo='03'");
            // Fifth block: cod_leshoz 07101 through 07117, 62 calls. Unlike the other blocks, most
            // of its codes skip cod_lesvo values. 07101 lists '00', '01', '02' and '04', so a row
            // 07101/'03' is left in place.
            Database.Delete("Leshoz", "cod_leshoz='07101' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07101' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07101' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07101' and cod_lesvo='04'");
            // 07102 runs without a gap, '00' to '02', three calls.
            Database.Delete("Leshoz", "cod_leshoz='07102' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07102' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07102' and cod_lesvo='02'");
            // 07103 lists only '00', '02' and '04', so rows with '01' or '03' are not touched.
            Database.Delete("Leshoz", "cod_leshoz='07103' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07103' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07103' and cod_lesvo='04'");
            // 07104 skips '02' and '03'. Its calls cover '00', '01', '04' and '05'.
            Database.Delete("Leshoz", "cod_leshoz='07104' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07104' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07104' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='07104' and cod_lesvo='05'");
            // 07105 goes from '00' straight to '03' and '04', three calls.
            Database.Delete("Leshoz", "cod_leshoz='07105' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07105' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07105' and cod_lesvo='04'");
            // 07106 has two calls, '00' and '01'.
            Database.Delete("Leshoz", "cod_leshoz='07106' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07106' and cod_lesvo='01'");
            // 07107 covers '00' to '02' with no gap.
            Database.Delete("Leshoz", "cod_leshoz='07107' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07107' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07107' and cod_lesvo='02'");
            // 07108 skips '01' and covers '00', '02' and '03'.
            Database.Delete("Leshoz", "cod_leshoz='07108' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07108' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07108' and cod_lesvo='03'");
            // 07109 covers '00' to '02' and then '05', leaving '03' and '04' untouched.
            Database.Delete("Leshoz", "cod_leshoz='07109' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07109' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07109' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07109' and cod_lesvo='05'");
            // 07110 lists '00', '03', '04' and '06'. Rows with '01', '02' or '05' are kept.
            Database.Delete("Leshoz", "cod_leshoz='07110' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07110' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07110' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='07110' and cod_lesvo='06'");
            // 07111 has five calls: '00', '02', '03', '04' and '07'.
            Database.Delete("Leshoz", "cod_leshoz='07111' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07111' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07111' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07111' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='07111' and cod_lesvo='07'");
            // 07112 has six calls, skipping '01' and '05' between '00' and '07'.
            Database.Delete("Leshoz", "cod_leshoz='07112' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07112' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07112' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07112' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='07112' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='07112' and cod_lesvo='07'");
            // 07113 is the only run in this block without a gap that is longer than three values:
            // '00' to '06', seven calls.
            Database.Delete("Leshoz", "cod_leshoz='07113' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07113' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07113' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='07113' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='07113' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='07113' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='07113' and cod_lesvo='06'");
            // 07114 lists '00', '01' and '05'.
            Database.Delete("Leshoz", "cod_leshoz='07114' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07114' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07114' and cod_lesvo='05'");
            // 07115 lists '00', '01' and '03'.
            Database.Delete("Leshoz", "cod_leshoz='07115' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07115' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='07115' and cod_lesvo='03'");
            // 07116 has two calls, '00' and '01'.
            Database.Delete("Leshoz", "cod_leshoz='07116' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07116' and cod_lesvo='01'");
            // 07117 lists '00', '05' and '07'. The block total is
            // 4+3+3+4+3+2+3+3+4+4+5+6+7+3+3+2+3 = 62.
            Database.Delete("Leshoz", "cod_leshoz='07117' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='07117' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='07117' and cod_lesvo='07'");
            // Sixth and largest block: cod_leshoz 06701 through 06740, 40 codes and 209 calls,
            // each with a run without gaps from '00'. It follows the 071 block, again out of
            // numeric order. 06701 runs to '05', six calls.
            Database.Delete("Leshoz", "cod_leshoz='06701' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06701' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06701' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06701' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06701' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06701' and cod_lesvo='05'");
            // 06702 runs to '06', seven calls.
            Database.Delete("Leshoz", "cod_leshoz='06702' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06702' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06702' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06702' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06702' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06702' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06702' and cod_lesvo='06'");
            // 06703 through 06707 each stop at '03', four calls apiece, 20 in all.
            Database.Delete("Leshoz", "cod_leshoz='06703' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06703' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06703' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06703' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06704' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06704' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06704' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06704' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06705' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06705' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06705' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06705' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06706' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06706' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06706' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06706' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06707' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06707' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06707' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06707' and cod_lesvo='03'");
            // 06708 runs to '05', six calls.
            Database.Delete("Leshoz", "cod_leshoz='06708' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06708' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06708' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06708' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06708' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06708' and cod_lesvo='05'");
            // 06709 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06709' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06709' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06709' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06709' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06709' and cod_lesvo='04'");
            // 06710 runs to '06', seven calls.
            Database.Delete("Leshoz", "cod_leshoz='06710' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06710' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06710' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06710' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06710' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06710' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06710' and cod_lesvo='06'");
            // 06711 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06711' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06711' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06711' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06711' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06711' and cod_lesvo='04'");
            // 06712 has four calls, '00' to '03'.
            Database.Delete("Leshoz", "cod_leshoz='06712' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06712' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06712' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06712' and cod_lesvo='03'");
            // 06713 runs to '05', six calls.
            Database.Delete("Leshoz", "cod_leshoz='06713' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06713' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06713' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06713' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06713' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06713' and cod_lesvo='05'");
            // 06714, 06715 and 06716 each have five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06714' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06714' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06714' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06714' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06714' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06715' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06715' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06715' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06715' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06715' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06716' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06716' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06716' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06716' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06716' and cod_lesvo='04'");
            // 06717 has four calls, '00' to '03'.
            Database.Delete("Leshoz", "cod_leshoz='06717' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06717' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06717' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06717' and cod_lesvo='03'");
            // 06718 and 06719 each have five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06718' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06718' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06718' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06718' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06718' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06719' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06719' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06719' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06719' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06719' and cod_lesvo='04'");
            // 06720 runs to '07', eight calls.
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='06720' and cod_lesvo='07'");
            // 06721 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06721' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06721' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06721' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06721' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06721' and cod_lesvo='04'");
            // 06722 and 06723 each run to '05', six calls apiece.
            Database.Delete("Leshoz", "cod_leshoz='06722' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06722' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06722' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06722' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06722' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06722' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06723' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06723' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06723' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06723' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06723' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06723' and cod_lesvo='05'");
            // 06724 has four calls, '00' to '03'.
            Database.Delete("Leshoz", "cod_leshoz='06724' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06724' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06724' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06724' and cod_lesvo='03'");
            // 06725 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06725' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06725' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06725' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06725' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06725' and cod_lesvo='04'");
            // 06726 has four calls, '00' to '03'.
            Database.Delete("Leshoz", "cod_leshoz='06726' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06726' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06726' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06726' and cod_lesvo='03'");
            // 06727 runs to '05', six calls.
            Database.Delete("Leshoz", "cod_leshoz='06727' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06727' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06727' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06727' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06727' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06727' and cod_lesvo='05'");
            // 06728 and 06729 each stop at '03', four calls apiece.
            Database.Delete("Leshoz", "cod_leshoz='06728' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06728' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06728' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06728' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06729' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06729' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06729' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06729' and cod_lesvo='03'");
            // 06730 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06730' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06730' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06730' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06730' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06730' and cod_lesvo='04'");
            // 06731 runs to '08', nine calls, the longest run in this block.
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='07'");
            Database.Delete("Leshoz", "cod_leshoz='06731' and cod_lesvo='08'");
            // 06732 has four calls, '00' to '03'.
            Database.Delete("Leshoz", "cod_leshoz='06732' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06732' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06732' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06732' and cod_lesvo='03'");
            // 06733 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06733' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06733' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06733' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06733' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06733' and cod_lesvo='04'");
            // 06734 runs to '05', six calls.
            Database.Delete("Leshoz", "cod_leshoz='06734' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06734' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06734' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06734' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06734' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06734' and cod_lesvo='05'");
            // 06735 and 06736 each run to '06', seven calls apiece.
            Database.Delete("Leshoz", "cod_leshoz='06735' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06735' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06735' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06735' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06735' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06735' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06735' and cod_lesvo='06'");
            Database.Delete("Leshoz", "cod_leshoz='06736' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06736' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06736' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06736' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06736' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06736' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06736' and cod_lesvo='06'");
            // 06737 has five calls, '00' to '04'.
            Database.Delete("Leshoz", "cod_leshoz='06737' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06737' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06737' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06737' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06737' and cod_lesvo='04'");
            // 06738 runs to '06', seven calls.
            Database.Delete("Leshoz", "cod_leshoz='06738' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06738' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06738' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06738' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06738' and cod_lesvo='04'");
            Database.Delete("Leshoz", "cod_leshoz='06738' and cod_lesvo='05'");
            Database.Delete("Leshoz", "cod_leshoz='06738' and cod_lesvo='06'");
            // 06739 has only two calls, '00' and '01', the shortest run in this block.
            Database.Delete("Leshoz", "cod_leshoz='06739' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06739' and cod_lesvo='01'");
            // 06740 has five calls. The block's 40 codes account for 209 of the 483 calls.
            Database.Delete("Leshoz", "cod_leshoz='06740' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='06740' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='06740' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='06740' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='06740' and cod_lesvo='04'");
            // Last block: a single code, 08901, with five calls from '00' to '04'. To remove
            // another pair, add one more call in this form. Any pair left out of this method
            // remains in the table after the step is reverted.
            Database.Delete("Leshoz", "cod_leshoz='08901' and cod_lesvo='00'");
            Database.Delete("Leshoz", "cod_leshoz='08901' and cod_lesvo='01'");
            Database.Delete("Leshoz", "cod_leshoz='08901' and cod_lesvo='02'");
            Database.Delete("Leshoz", "cod_leshoz='08901' and cod_lesvo='03'");
            Database.Delete("Leshoz", "cod_leshoz='08901' and cod_lesvo='04'");
        }
    }
}
