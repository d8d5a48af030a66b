using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
    public partial class v1550AddAllLeshoz : IMigration
    {
        public ITransformationProvider Database { get; set; }
        /// <summary>
        /// The rows this step inserted (the Leshoz units of all regions) are not in the source, so Apply
        /// has nothing to add; Revert still removes them where an older database holds them.
        /// </summary>
        public void Apply()
        {
        }

        public void Revert()
        {
            // Rollback removes every Leshoz row whose cod_leshoz begins with one of these
            // three-character prefixes, so all units sharing a prefix go together.
            Database.Delete("Leshoz",
                @"LEFT(cod_leshoz,3) in 
('001', '032', '027', '009', '010', '033', '002', '028', '044', '073', '013'
, '088', '023', '014', '040', '061', '047', '029', '030', '003', '199', '022', '007'
, '048', '017', '035', '050', '008', '086', '084', '053', '043', '094', '038', '004'
, '024', '025', '045', '039', '065', '085', '018', '034', '036', '019', '041', '031'
, '012', '020', '054', '052', '046' , '026', '095', '021')");
        }
    }
}
