/*
 * Writes Oktmo values into two tables, dbo.RNK matched on rn_kod and dbo.Okatok matched on code,
 * as one migration step under the ELNOVIK.Migrator.Framework IMigration contract. The caller first
 * assigns the ITransformationProvider to Database. Apply then sets the provider's command timeout
 * and sends all the update statements as one T-SQL batch in a single ExecuteNonQuery call. The RNK
 * statements write short values such as '05602000', and the Okatok statements write longer ones
 * such as '05602402101'. Statements run top to bottom, so a code that is updated more than once
 * keeps the last value written.
 */
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2015
{
    /// <summary>
    /// Attaches migration number 2470 to this class through the framework's Migration attribute.
    /// The class name carries the same number, so a change to one leaves the two out of step unless
    /// the other is changed with it.
    /// </summary>
    [Migration(2470)]
    public class v2470FillOktmoPrimorie : IMigration
    {
        #region Implementation of IMigration

        /// <summary>
        /// Provider handle that the caller must assign before Apply runs. Apply reads it on its
        /// first line, so a null value throws NullReferenceException before any SQL is sent. Apply
        /// only reads this property and never replaces it.
        /// </summary>
        public ITransformationProvider Database { get; set; }
        /// <summary>
        /// Read-only caption for this migration. It returns a constant, does not touch Database,
        /// and so can be read before the provider is assigned.
        /// </summary>
        public string Name
        {
            // The same fixed Russian-language literal is returned on every call. Nothing in this
            // class builds it from data or changes it.
            get { return "Заполнение ОКТМО Приморский край"; }
        }

        /// <summary>
        /// Runs two steps in a fixed order: first it sets the timeout, then it sends the batch. The
        /// timeout must already be in place when the batch goes out, so the order matters. Apply
        /// takes no arguments and returns nothing; its only result is the changed rows. There is no
        /// try/catch here, so any exception from the provider, including one thrown partway through
        /// the batch, goes straight back to whatever called Apply.
        /// </summary>
        public void Apply()
        {
            // Assigned before the batch below is sent. That batch is a single call carrying
            // several hundred update statements, and it runs under whatever limit this value sets
            // on the provider. The unit of 6000 is defined by the provider, not by this code.
            Database.CommandTimeOut = 6000;
            // Sends every statement as one batch: the RNK updates first, then the Okatok updates.
            // Each statement filters on an exact code literal. A statement that matches no row
            // changes nothing and raises no error, and one that matches several rows updates all
            // of them. The returned row count is never read. Because the statements run in order,
            // a repeated code keeps its last value. For example, '05226000013' is set five times
            // and ends at '05659416101', and '05259000018' is set three times in a row and ends at
            // '05659413111'. Moving a line can therefore change another code's final value.
            Database.ExecuteNonQuery(
                @"update dbo.RNK set Oktmo = '05602000' where rn_kod = '05202000000'
update dbo.RNK set Oktmo = '05707000' where rn_kod = '05205000000'
update dbo.RNK set Oktmo = '05610000' where rn_kod = '05210000000'
update dbo.RNK set Oktmo = '05612000' where rn_kod = '05212000000'
update dbo.RNK set Oktmo = '05614000' where rn_kod = '05214000000'
update dbo.RNK set Oktmo = '05617000' where rn_kod = '05217000000'
update dbo.RNK set Oktmo = '05711000' where rn_kod = '05411000002'
update dbo.RNK set Oktmo = '05620000' where rn_kod = '05220000000'
update dbo.RNK set Oktmo = '05623000' where rn_kod = '05223000000'
update dbo.RNK set Oktmo = '05626000' where rn_kod = '05226000000'
update dbo.RNK set Oktmo = '05628000' where rn_kod = '05228000000'
update dbo.RNK set Oktmo = '05632000' where rn_kod = '05232000000'
update dbo.RNK set Oktmo = '05634000' where rn_kod = '05234000000'
update dbo.RNK set Oktmo = '05637000' where rn_kod = '05237000000'
update dbo.RNK set Oktmo = '05640000' where rn_kod = '05240000000'
update dbo.RNK set Oktmo = '05723000' where rn_kod = '05243000000'
update dbo.RNK set Oktmo = '05646000' where rn_kod = '05246000000'
update dbo.RNK set Oktmo = '05648000' where rn_kod = '05248000000'
update dbo.RNK set Oktmo = '05650000' where rn_kod = '05250000000'
update dbo.RNK set Oktmo = '05653000' where rn_kod = '05253000000'
update dbo.RNK set Oktmo = '05655000' where rn_kod = '05255000000'
update dbo.RNK set Oktmo = '05657000' where rn_kod = '05257000000'
update dbo.RNK set Oktmo = '05659000' where rn_kod = '05259000000'

update dbo.Okatok set Oktmo = '05602402101' where code ='05202000002'
update dbo.Okatok set Oktmo = '05602402106' where code ='05202000003'
update dbo.Okatok set Oktmo = '05602402111' where code ='05202000007'
update dbo.Okatok set Oktmo = '05602402116' where code ='05202000008'
update dbo.Okatok set Oktmo = '05602402121' where code ='05202000013'
update dbo.Okatok set Oktmo = '05602402126' where code ='05202000014'
update dbo.Okatok set Oktmo = '05602402131' where code ='05202000015'
update dbo.Okatok set Oktmo = '05602402136' where code ='05202000024'
update dbo.Okatok set Oktmo = '05602402141' where code ='05202000025'
update dbo.Okatok set Oktmo = '05602402146' where code ='05202000029'
update dbo.Okatok set Oktmo = '05602402151' where code ='05202000030'
update dbo.Okatok set Oktmo = '05602402151' where code ='05207000031'
update dbo.Okatok set Oktmo = '05602402161' where code ='05202000026'

update dbo.Okatok set Oktmo = '05602404101' where code ='05202000023'
update dbo.Okatok set Oktmo = '05602404106' where code ='05202000005'
update dbo.Okatok set Oktmo = '05602404111' where code ='05202000009'
update dbo.Okatok set Oktmo = '05602404116' where code ='05202000022'
update dbo.Okatok set Oktmo = '05602404121' where code ='05202000004'
update dbo.Okatok set Oktmo = '05602404126' where code ='05202000021'

update dbo.Okatok set Oktmo = '05602406101' where code ='05202000006'
update dbo.Okatok set Oktmo = '05602406106' where code ='05202000012'
update dbo.Okatok set Oktmo = '05602406111' where code ='05202000016'
update dbo.Okatok set Oktmo = '05602406111' where code ='05214000019'
update dbo.Okatok set Oktmo = '05602406111' where code ='05214000021'
update dbo.Okatok set Oktmo = '05602406111' where code ='05226000013'
update dbo.Okatok set Oktmo = '05602406111' where code ='05259000015'
update dbo.Okatok set Oktmo = '05602406116' where code ='05202000019'
update dbo.Okatok set Oktmo = '05602406121' where code ='05202000020'
update dbo.Okatok set Oktmo = '05602406126' where code ='05202000011'

update dbo.Okatok set Oktmo = '05602419101' where code ='05202000028'
update dbo.Okatok set Oktmo = '05602419106' where code ='05202000010'
update dbo.Okatok set Oktmo = '05602419111' where code ='05202000017'
update dbo.Okatok set Oktmo = '05602419111' where code ='05207000014'
update dbo.Okatok set Oktmo = '05602419111' where code ='05246000023'
update dbo.Okatok set Oktmo = '05602419116' where code ='05202000027'
update dbo.Okatok set Oktmo = '05602419116' where code ='05207000019'

update dbo.Okatok set Oktmo = '05607408101' where code ='05207000004'
update dbo.Okatok set Oktmo = '05607408106' where code ='05207000024'
update dbo.Okatok set Oktmo = '05607408111' where code ='05207000025'
update dbo.Okatok set Oktmo = '05607408116' where code ='05202000017'
update dbo.Okatok set Oktmo = '05607408116' where code ='05207000014'
update dbo.Okatok set Oktmo = '05607408116' where code ='05246000023'
update dbo.Okatok set Oktmo = '05607408121' where code ='05207000013'
update dbo.Okatok set Oktmo = '05607408126' where code ='05207000027'

update dbo.Okatok set Oktmo = '05607413101' where code ='05207000011'
update dbo.Okatok set Oktmo = '05607413106' where code ='05207000002'
update dbo.Okatok set Oktmo = '05607413111' where code ='05207000005'
update dbo.Okatok set Oktmo = '05607413121' where code ='05207000010'
update dbo.Okatok set Oktmo = '05607413126' where code ='05207000021'

update dbo.Okatok set Oktmo = '05607422101' where code ='05253000016'
update dbo.Okatok set Oktmo = '05607422106' where code ='05207000003'
update dbo.Okatok set Oktmo = '05607422106' where code ='05423000005'

update dbo.Okatok set Oktmo = '05607425101' where code ='05207000018'
update dbo.Okatok set Oktmo = '05607425106' where code ='05207000009'
update dbo.Okatok set Oktmo = '05607425111' where code ='05202000030'
update dbo.Okatok set Oktmo = '05607425111' where code ='05207000031'

update dbo.Okatok set Oktmo = '05607428101' where code ='05207000020'
update dbo.Okatok set Oktmo = '05607428106' where code ='05207000006'
update dbo.Okatok set Oktmo = '05607428106' where code ='05230000006'
update dbo.Okatok set Oktmo = '05607428111' where code ='05207000023'
update dbo.Okatok set Oktmo = '05607428116' where code ='05207000028'

update dbo.Okatok set Oktmo = '05607431101' where code ='05207000022'
update dbo.Okatok set Oktmo = '05607431106' where code ='05207000007'
update dbo.Okatok set Oktmo = '05607431111' where code ='05207000019'
update dbo.Okatok set Oktmo = '05607431116' where code ='05207000026'
update dbo.Okatok set Oktmo = '05607431116' where code ='05248000028'
update dbo.Okatok set Oktmo = '05607431126' where code ='05207000030'

update dbo.Okatok set Oktmo = '05610151051' where code ='05210551000'
update dbo.Okatok set Oktmo = '05610155051' where code ='05210555000'
update dbo.Okatok set Oktmo = '05610160051' where code ='05210560000'

update dbo.Okatok set Oktmo = '05610404101' where code ='05210000006'
update dbo.Okatok set Oktmo = '05610404106' where code ='05210000004'
update dbo.Okatok set Oktmo = '05610404111' where code ='05210000005'
update dbo.Okatok set Oktmo = '05610404121' where code ='05210000003'

update dbo.Okatok set Oktmo = '05610406101' where code ='05210554000'
update dbo.Okatok set Oktmo = '05610408101' where code ='05210557000'

update dbo.Okatok set Oktmo = '05612151051' where code ='05212551000'
update dbo.Okatok set Oktmo = '05612151106' where code ='05212000002'
update dbo.Okatok set Oktmo = '05612151111' where code ='05202000008'
update dbo.Okatok set Oktmo = '05612151111' where code ='05212000004'
update dbo.Okatok set Oktmo = '05612151116' where code ='05212000008'
update dbo.Okatok set Oktmo = '05612151121' where code ='05212000012'
update dbo.Okatok set Oktmo = '05612151121' where code ='05237000022'
update dbo.Okatok set Oktmo = '05612151121' where code ='05250000009'
update dbo.Okatok set Oktmo = '05612151126' where code ='05212000015'
update dbo.Okatok set Oktmo = '05612151131' where code ='05212000016'
update dbo.Okatok set Oktmo = '05612151136' where code ='05212000017'
update dbo.Okatok set Oktmo = '05612151141' where code ='05212000018'
update dbo.Okatok set Oktmo = '05612151151' where code ='05212000022'
update dbo.Okatok set Oktmo = '05612151156' where code ='05212000025'

update dbo.Okatok set Oktmo = '05612154051' where code ='05212554000'
update dbo.Okatok set Oktmo = '05612154106' where code ='05212000023'

update dbo.Okatok set Oktmo = '05612156051' where code ='05212556000'
update dbo.Okatok set Oktmo = '05612156051' where code ='05220000005'

update dbo.Okatok set Oktmo = '05612413101' where code ='05212000011'
update dbo.Okatok set Oktmo = '05612413106' where code ='05212000006'
update dbo.Okatok set Oktmo = '05612413111' where code ='05212000007'
update dbo.Okatok set Oktmo = '05612413111' where code ='05226000003'
update dbo.Okatok set Oktmo = '05612413116' where code ='05212000013'
update dbo.Okatok set Oktmo = '05612413121' where code ='05212000014'

update dbo.Okatok set Oktmo = '05612428101' where code ='05212000020'
update dbo.Okatok set Oktmo = '05612428106' where code ='05212000003'
update dbo.Okatok set Oktmo = '05612428106' where code ='05255000002'
update dbo.Okatok set Oktmo = '05612428111' where code ='05212000005'
update dbo.Okatok set Oktmo = '05612428116' where code ='05212000009'
update dbo.Okatok set Oktmo = '05612428121' where code ='05212000021'
update dbo.Okatok set Oktmo = '05612428126' where code ='05212000010'

update dbo.Okatok set Oktmo = '05612434101' where code ='05212000024'

update dbo.Okatok set Oktmo = '05614154051' where code ='05214554000'

update dbo.Okatok set Oktmo = '05614406101' where code ='05214000004'
update dbo.Okatok set Oktmo = '05614406106' where code ='05214000017'
update dbo.Okatok set Oktmo = '05614406106' where code ='05255000009'

update dbo.Okatok set Oktmo = '05614408101' where code ='05214000005'

update dbo.Okatok set Oktmo = '05614413101' where code ='05214000008'
update dbo.Okatok set Oktmo = '05614413106' where code ='05214000009'

update dbo.Okatok set Oktmo = '05614416101' where code ='05214000010'
update dbo.Okatok set Oktmo = '05614416106' where code ='05214000012'

update dbo.Okatok set Oktmo = '05614420101' where code ='05214000013'
update dbo.Okatok set Oktmo = '05614420106' where code ='05214000006'
update dbo.Okatok set Oktmo = '05614420111' where code ='05214000024'
update dbo.Okatok set Oktmo = '05614420116' where code ='05214000007'
update dbo.Okatok set Oktmo = '05614420121' where code ='05214000003'
update dbo.Okatok set Oktmo = '05614420126' where code ='05214000021'
update dbo.Okatok set Oktmo = '05614420126' where code ='05226000013'
update dbo.Okatok set Oktmo = '05614420126' where code ='05259000015'

update dbo.Okatok set Oktmo = '05614422101' where code ='05214000014'

update dbo.Okatok set Oktmo = '05614428101' where code ='05202000016'
update dbo.Okatok set Oktmo = '05614428101' where code ='05214000019'
update dbo.Okatok set Oktmo = '05614428101' where code ='05214000021'
update dbo.Okatok set Oktmo = '05614428101' where code ='05226000013'
update dbo.Okatok set Oktmo = '05614428101' where code ='05259000015'
update dbo.Okatok set Oktmo = '05614428106' where code ='05214000022'
update dbo.Okatok set Oktmo = '05614428111' where code ='05214000018'

update dbo.Okatok set Oktmo = '05614431101' where code ='05214000023'
update dbo.Okatok set Oktmo = '05614431106' where code ='05214000000'
update dbo.Okatok set Oktmo = '05614431106' where code ='05214000002'
update dbo.Okatok set Oktmo = '05614431111' where code ='05214000011'
update dbo.Okatok set Oktmo = '05614431116' where code ='05214000027'
update dbo.Okatok set Oktmo = '05614431121' where code ='05214000025'

update dbo.Okatok set Oktmo = '05614437101' where code ='05214000016'
update dbo.Okatok set Oktmo = '05614437106' where code ='05214000026'

update dbo.Okatok set Oktmo = '05617157051' where code ='05217557000'

update dbo.Okatok set Oktmo = '05617402101' where code ='05217000002'
update dbo.Okatok set Oktmo = '05617402101' where code ='05411000012'
update dbo.Okatok set Oktmo = '05617402111' where code ='05217000012'
update dbo.Okatok set Oktmo = '05617402116' where code ='05217000008'
update dbo.Okatok set Oktmo = '05617402121' where code ='05217000017'
update dbo.Okatok set Oktmo = '05617402126' where code ='05217000013'
update dbo.Okatok set Oktmo = '05617402131' where code ='05217000010'

update dbo.Okatok set Oktmo = '05617403101' where code ='05217000003'
update dbo.Okatok set Oktmo = '05617403106' where code ='05217000004'

update dbo.Okatok set Oktmo = '05617407101' where code ='05217000011'
update dbo.Okatok set Oktmo = '05617407101' where code ='05408000005'
update dbo.Okatok set Oktmo = '05617407106' where code ='05217000009'
update dbo.Okatok set Oktmo = '05617407111' where code ='05205000000'
update dbo.Okatok set Oktmo = '05617407111' where code ='05217000015'
update dbo.Okatok set Oktmo = '05617407111' where code ='05255000012'

update dbo.Okatok set Oktmo = '05617410101' where code ='05217000016'
update dbo.Okatok set Oktmo = '05617410106' where code ='05217000014'
update dbo.Okatok set Oktmo = '05617410111' where code ='05217000005'

update dbo.Okatok set Oktmo = '05620154051' where code ='05220554000'
update dbo.Okatok set Oktmo = '05620154106' where code ='05220000024'
update dbo.Okatok set Oktmo = '05620154106' where code ='05255000022'

update dbo.Okatok set Oktmo = '05620406101' where code ='05220000006'
update dbo.Okatok set Oktmo = '05620406106' where code ='05220000002'
update dbo.Okatok set Oktmo = '05620406111' where code ='05220000009'
update dbo.Okatok set Oktmo = '05620406116' where code ='05220000021'

update dbo.Okatok set Oktmo = '05620408101' where code ='05220000011'
update dbo.Okatok set Oktmo = '05620408106' where code ='05223000015'
update dbo.Okatok set Oktmo = '05620408111' where code ='05220000004'
update dbo.Okatok set Oktmo = '05620408116' where code ='05220000015'
update dbo.Okatok set Oktmo = '05620408121' where code ='05220000019'
update dbo.Okatok set Oktmo = '05620408126' where code ='05220000023'
update dbo.Okatok set Oktmo = '05620408131' where code ='05220000030'
update dbo.Okatok set Oktmo = '05620408136' where code ='05220000031'

update dbo.Okatok set Oktmo = '05620410101' where code ='05220000013'
update dbo.Okatok set Oktmo = '05620410106' where code ='05220000016'

update dbo.Okatok set Oktmo = '05620419101' where code ='05220000017'
update dbo.Okatok set Oktmo = '05620419101' where code ='05228000011'
update dbo.Okatok set Oktmo = '05620419101' where code ='05255000017'
update dbo.Okatok set Oktmo = '05620419106' where code ='05220000003'
update dbo.Okatok set Oktmo = '05620419111' where code ='05220000010'
update dbo.Okatok set Oktmo = '05620419116' where code ='05220000018'
update dbo.Okatok set Oktmo = '05620419121' where code ='05220000020'
update dbo.Okatok set Oktmo = '05620419126' where code ='05220000027'

update dbo.Okatok set Oktmo = '05620425101' where code ='05220000022'
update dbo.Okatok set Oktmo = '05620425106' where code ='05220000008'

update dbo.Okatok set Oktmo = '05620428101' where code ='05220000025'
update dbo.Okatok set Oktmo = '05620428101' where code ='05246000012'
update dbo.Okatok set Oktmo = '05620428101' where code ='05246000020'
update dbo.Okatok set Oktmo = '05620428101' where code ='05253000013'
update dbo.Okatok set Oktmo = '05620428106' where code ='05220000007'
update dbo.Okatok set Oktmo = '05620428111' where code ='05220000014'
update dbo.Okatok set Oktmo = '05620428111' where code ='05250000008'
update dbo.Okatok set Oktmo = '05620428116' where code ='05212000019'
update dbo.Okatok set Oktmo = '05620428116' where code ='05220000028'
update dbo.Okatok set Oktmo = '05620428121' where code ='05220000029'
update dbo.Okatok set Oktmo = '05620428121' where code ='05237000036'
update dbo.Okatok set Oktmo = '05620428121' where code ='05423000033'

update dbo.Okatok set Oktmo = '05623402101' where code ='05223000013'
update dbo.Okatok set Oktmo = '05623402106' where code ='05223000026'
update dbo.Okatok set Oktmo = '05623402116' where code ='05223000016'
update dbo.Okatok set Oktmo = '05623402121' where code ='05223000017'
update dbo.Okatok set Oktmo = '05623402126' where code ='05223000018'
update dbo.Okatok set Oktmo = '05623402131' where code ='05223000021'
update dbo.Okatok set Oktmo = '05623402136' where code ='05223000022'
update dbo.Okatok set Oktmo = '05623402141' where code ='05223000023'
update dbo.Okatok set Oktmo = '05623402146' where code ='05223000024'
update dbo.Okatok set Oktmo = '05623402151' where code ='05223000002'
update dbo.Okatok set Oktmo = '05623402156' where code ='05223000027'
update dbo.Okatok set Oktmo = '05623402161' where code ='05223000028'
update dbo.Okatok set Oktmo = '05623402171' where code ='05223000036'
update dbo.Okatok set Oktmo = '05623402176' where code ='05223000031'
update dbo.Okatok set Oktmo = '05623402181' where code ='05223000035'

update dbo.Okatok set Oktmo = '05623404101' where code ='05223000003'
update dbo.Okatok set Oktmo = '05623404106' where code ='05223000025'
update dbo.Okatok set Oktmo = '05623404111' where code ='05223000032'
update dbo.Okatok set Oktmo = '05623404116' where code ='05223000006'
update dbo.Okatok set Oktmo = '05623404121' where code ='05223000015'
update dbo.Okatok set Oktmo = '05623404131' where code ='05223000007'
update dbo.Okatok set Oktmo = '05623404136' where code ='05223000033'

update dbo.Okatok set Oktmo = '05623407101' where code ='05223000004'
update dbo.Okatok set Oktmo = '05623407106' where code ='05223000010'
update dbo.Okatok set Oktmo = '05623407111' where code ='05223000009'

update dbo.Okatok set Oktmo = '05626154051' where code ='05226554000'
update dbo.Okatok set Oktmo = '05626154111' where code ='05226000002'
update dbo.Okatok set Oktmo = '05626154111' where code ='05226554000'
update dbo.Okatok set Oktmo = '05626154116' where code ='05212000007'
update dbo.Okatok set Oktmo = '05626154116' where code ='05226000003'

update dbo.Okatok set Oktmo = '05626402101' where code ='05226000004'
update dbo.Okatok set Oktmo = '05626402106' where code ='05226000007'
update dbo.Okatok set Oktmo = '05626402111' where code ='05226000010'
update dbo.Okatok set Oktmo = '05626402116' where code ='05226000015'

update dbo.Okatok set Oktmo = '05626407101' where code ='05226000012'
update dbo.Okatok set Oktmo = '05626407106' where code ='05226000011'
update dbo.Okatok set Oktmo = '05626407106' where code ='05237000018'
update dbo.Okatok set Oktmo = '05626407111' where code ='05226000014'
update dbo.Okatok set Oktmo = '05626407116' where code ='05226000020'

update dbo.Okatok set Oktmo = '05626410101' where code ='05214000021'
update dbo.Okatok set Oktmo = '05626410101' where code ='05226000013'
update dbo.Okatok set Oktmo = '05626410101' where code ='05259000015'
update dbo.Okatok set Oktmo = '05626410106' where code ='05226000005'
update dbo.Okatok set Oktmo = '05626410116' where code ='05207000019'
update dbo.Okatok set Oktmo = '05626410116' where code ='05226000009'
update dbo.Okatok set Oktmo = '05626410116' where code ='05423000015'
update dbo.Okatok set Oktmo = '05626410121' where code ='05226000016'
update dbo.Okatok set Oktmo = '05626410126' where code ='05226000017'
update dbo.Okatok set Oktmo = '05626410131' where code ='05226000018'
update dbo.Okatok set Oktmo = '05626410136' where code ='05226000019'
update dbo.Okatok set Oktmo = '05626410141' where code ='05226000021'
update dbo.Okatok set Oktmo = '05626410146' where code ='05226000006'

update dbo.Okatok set Oktmo = '05628000102' where code ='05228000019'
update dbo.Okatok set Oktmo = '05628151051' where code ='05228551000'
update dbo.Okatok set Oktmo = '05628151106' where code ='05228000016'

update dbo.Okatok set Oktmo = '05628402101' where code ='05228000003'

update dbo.Okatok set Oktmo = '05628404101' where code ='05228000009'
update dbo.Okatok set Oktmo = '05628404106' where code ='05228000007'
update dbo.Okatok set Oktmo = '05628404111' where code ='05228000002'

update dbo.Okatok set Oktmo = '05628407101' where code ='05228000010'

update dbo.Okatok set Oktmo = '05628410101' where code ='05220000017'
update dbo.Okatok set Oktmo = '05628410101' where code ='05228000011'
update dbo.Okatok set Oktmo = '05628410101' where code ='05255000017'
update dbo.Okatok set Oktmo = '05628410106' where code ='05228000018'
update dbo.Okatok set Oktmo = '05628410116' where code ='05228000005'

update dbo.Okatok set Oktmo = '05628413101' where code ='05228000014'
update dbo.Okatok set Oktmo = '05628413106' where code ='05228000004'
update dbo.Okatok set Oktmo = '05628413111' where code ='05220000019'
update dbo.Okatok set Oktmo = '05628413111' where code ='05228000012'
update dbo.Okatok set Oktmo = '05628413111' where code ='05246000016'

update dbo.Okatok set Oktmo = '05628416101' where code ='05223000033'

update dbo.Okatok set Oktmo = '05630000102' where code ='05230000017'
update dbo.Okatok set Oktmo = '05630000102' where code ='05423000028'

update dbo.Okatok set Oktmo = '05630402101' where code ='05230000001'
update dbo.Okatok set Oktmo = '05630402106' where code ='05230000025'

update dbo.Okatok set Oktmo = '05630404101' where code ='05230000007'
update dbo.Okatok set Oktmo = '05630404106' where code ='05207000006'
update dbo.Okatok set Oktmo = '05630404106' where code ='05230000006'
update dbo.Okatok set Oktmo = '05630404111' where code ='05230000013'
update dbo.Okatok set Oktmo = '05630404116' where code ='05230000002'

update dbo.Okatok set Oktmo = '05630406101' where code ='05230000008'
update dbo.Okatok set Oktmo = '05630406106' where code ='05230000018'

update dbo.Okatok set Oktmo = '05630410101' where code ='05230000014'
update dbo.Okatok set Oktmo = '05630410106' where code ='05230000024'
update dbo.Okatok set Oktmo = '05630410111' where code ='05230000012'
update dbo.Okatok set Oktmo = '05630410116' where code ='05230000016'

update dbo.Okatok set Oktmo = '05630413101' where code ='05230000015'
update dbo.Okatok set Oktmo = '05630413106' where code ='05230000003'
update dbo.Okatok set Oktmo = '05630413111' where code ='05230000009'
update dbo.Okatok set Oktmo = '05630413116' where code ='05230000005'

update dbo.Okatok set Oktmo = '05630419101' where code ='05230000021'
update dbo.Okatok set Oktmo = '05630419101' where code ='05232000015'
update dbo.Okatok set Oktmo = '05630419106' where code ='05230000010'
update dbo.Okatok set Oktmo = '05630419111' where code ='05230000021'
update dbo.Okatok set Oktmo = '05630419111' where code ='05230000026'
update dbo.Okatok set Oktmo = '05630419111' where code ='05232000015'
update dbo.Okatok set Oktmo = '05630419116' where code ='05230000011'
update dbo.Okatok set Oktmo = '05630419121' where code ='05230000027'
update dbo.Okatok set Oktmo = '05630419126' where code ='05230000022'
update dbo.Okatok set Oktmo = '05630419131' where code ='05230000020'

update dbo.Okatok set Oktmo = '05632151051' where code ='05232551000'
update dbo.Okatok set Oktmo = '05632151106' where code ='05232000004'
update dbo.Okatok set Oktmo = '05632151111' where code ='05232000017'
update dbo.Okatok set Oktmo = '05632151116' where code ='05232000003'
update dbo.Okatok set Oktmo = '05632151121' where code ='05232000006'
update dbo.Okatok set Oktmo = '05632151131' where code ='05232000016'
update dbo.Okatok set Oktmo = '05632151136' where code ='05232000007'

update dbo.Okatok set Oktmo = '05632402101' where code ='05232000002'
update dbo.Okatok set Oktmo = '05632402101' where code ='05248000005'

update dbo.Okatok set Oktmo = '05632410101' where code ='05232000010'
update dbo.Okatok set Oktmo = '05632410106' where code ='05232000005'
update dbo.Okatok set Oktmo = '05632410111' where code ='05232000009'
update dbo.Okatok set Oktmo = '05632410111' where code ='05237000012'
update dbo.Okatok set Oktmo = '05632410116' where code ='05232000011'
update dbo.Okatok set Oktmo = '05632410121' where code ='05232000013'

update dbo.Okatok set Oktmo = '05632416101' where code ='05230000021'
update dbo.Okatok set Oktmo = '05632416101' where code ='05232000015'
update dbo.Okatok set Oktmo = '05632416106' where code ='05232000008'
update dbo.Okatok set Oktmo = '05632416111' where code ='05232000018'
update dbo.Okatok set Oktmo = '05632416116' where code ='05232000012'

update dbo.Okatok set Oktmo = '05634151051' where code ='05234551000'

update dbo.Okatok set Oktmo = '05634404101' where code ='05234000005'
update dbo.Okatok set Oktmo = '05634404106' where code ='05234000022'

update dbo.Okatok set Oktmo = '05634407101' where code ='05234000015'
update dbo.Okatok set Oktmo = '05634407106' where code ='05234000006'
update dbo.Okatok set Oktmo = '05634407111' where code ='05234000008'
update dbo.Okatok set Oktmo = '05634407116' where code ='05234000010'
update dbo.Okatok set Oktmo = '05634407116' where code ='05423000017'

update dbo.Okatok set Oktmo = '05634413101' where code ='05234000009'
update dbo.Okatok set Oktmo = '05634413106' where code ='05234000007'
update dbo.Okatok set Oktmo = '05634413111' where code ='05234000012'
update dbo.Okatok set Oktmo = '05634413116' where code ='05234000003'

update dbo.Okatok set Oktmo = '05634416101' where code ='05234000011'
update dbo.Okatok set Oktmo = '05634416101' where code ='05423000021'
update dbo.Okatok set Oktmo = '05634416106' where code ='05234000016'

update dbo.Okatok set Oktmo = '05634418101' where code ='05234000013'

update dbo.Okatok set Oktmo = '05634420101' where code ='05234000018'
update dbo.Okatok set Oktmo = '05634420106' where code ='05234000014'
update dbo.Okatok set Oktmo = '05634420106' where code ='05237000025'
update dbo.Okatok set Oktmo = '05634420111' where code ='05248000022'
update dbo.Okatok set Oktmo = '05634422101' where code ='05234000023'
update dbo.Okatok set Oktmo = '05634422106' where code ='05234000004'
update dbo.Okatok set Oktmo = '05634422111' where code ='05234000002'

update dbo.Okatok set Oktmo = '05637402101' where code ='05237000003'

update dbo.Okatok set Oktmo = '05637419101' where code ='05237000011'
update dbo.Okatok set Oktmo = '05637419106' where code ='05237000016'

update dbo.Okatok set Oktmo = '05637422101' where code ='05232000009'
update dbo.Okatok set Oktmo = '05637422101' where code ='05237000012'
update dbo.Okatok set Oktmo = '05637422106' where code ='05234000014'
update dbo.Okatok set Oktmo = '05637422106' where code ='05237000025'
update dbo.Okatok set Oktmo = '05637422111' where code ='05237000028'
update dbo.Okatok set Oktmo = '05637422116' where code ='05237000037'

update dbo.Okatok set Oktmo = '05637424101' where code ='05237000019'
update dbo.Okatok set Oktmo = '05637424106' where code ='05237000007'
update dbo.Okatok set Oktmo = '05637424111' where code ='05237000013'

update dbo.Okatok set Oktmo = '05637434101' where code ='05237000030'
update dbo.Okatok set Oktmo = '05637434106' where code ='05237000023'
update dbo.Okatok set Oktmo = '05637434111' where code ='05237000026'
update dbo.Okatok set Oktmo = '05637434116' where code ='05237000017'

update dbo.Okatok set Oktmo = '05637440101' where code ='05237000034'
update dbo.Okatok set Oktmo = '05637440106' where code ='05237000008'
update dbo.Okatok set Oktmo = '05637440111' where code ='05237000009'
update dbo.Okatok set Oktmo = '05637440116' where code ='05237000021'
update dbo.Okatok set Oktmo = '05637440116' where code ='05248000017'
update dbo.Okatok set Oktmo = '05637440121' where code ='05212000012'
update dbo.Okatok set Oktmo = '05637440121' where code ='05237000022'
update dbo.Okatok set Oktmo = '05637440121' where code ='05250000009'
update dbo.Okatok set Oktmo = '05637440126' where code ='05237000029'
update dbo.Okatok set Oktmo = '05637440131' where code ='05237000033'
update dbo.Okatok set Oktmo = '05637440136' where code ='05220000029'
update dbo.Okatok set Oktmo = '05637440136' where code ='05237000036'
update dbo.Okatok set Oktmo = '05637440136' where code ='05423000033'
update dbo.Okatok set Oktmo = '05637440141' where code ='05237000035'

update dbo.Okatok set Oktmo = '05637443106' where code ='05212000008'
update dbo.Okatok set Oktmo = '05637443106' where code ='05237000014'
update dbo.Okatok set Oktmo = '05637443111' where code ='05237000032'
update dbo.Okatok set Oktmo = '05637443116' where code ='05237000039'
update dbo.Okatok set Oktmo = '05637443121' where code ='05237000004'
update dbo.Okatok set Oktmo = '05637443126' where code ='05237000005'
update dbo.Okatok set Oktmo = '05637443126' where code ='05411000002'
update dbo.Okatok set Oktmo = '05637443131' where code ='05226000011'
update dbo.Okatok set Oktmo = '05637443131' where code ='05237000018'
update dbo.Okatok set Oktmo = '05637443136' where code ='05237000024'
update dbo.Okatok set Oktmo = '05637443141' where code ='05212000007'
update dbo.Okatok set Oktmo = '05637443141' where code ='05226000003'
update dbo.Okatok set Oktmo = '05637443141' where code ='05237000027'
update dbo.Okatok set Oktmo = '05637443146' where code ='05237000038'
update dbo.Okatok set Oktmo = '05637443151' where code ='05237000002'

update dbo.Okatok set Oktmo = '05637446101' where code ='05237000040'
update dbo.Okatok set Oktmo = '05637446106' where code ='05237000006'
update dbo.Okatok set Oktmo = '05637446111' where code ='05237000015'
update dbo.Okatok set Oktmo = '05637446116' where code ='05237000020'
update dbo.Okatok set Oktmo = '05637446121' where code ='05237000031'

update dbo.Okatok set Oktmo = '05640151051' where code ='05240551000'
update dbo.Okatok set Oktmo = '05640155051' where code ='05240555000'
update dbo.Okatok set Oktmo = '05640158051' where code ='05240558000'

update dbo.Okatok set Oktmo = '05640402101' where code ='05240000003'

update dbo.Okatok set Oktmo = '05640404101' where code ='05240000007'
update dbo.Okatok set Oktmo = '05640404106' where code ='05240000004'

update dbo.Okatok set Oktmo = '05640407101' where code ='05240000006'

update dbo.Okatok set Oktmo = '05640413101' where code ='05240000005'

update dbo.Okatok set Oktmo = '05640416101' where code ='05240000009'

update dbo.Okatok set Oktmo = '05640419101' where code ='05240000008'

update dbo.Okatok set Oktmo = '05640422101' where code ='05240000002'

update dbo.Okatok set Oktmo = '05646402101' where code ='05246000006'
update dbo.Okatok set Oktmo = '05646402101' where code ='05246000007'
update dbo.Okatok set Oktmo = '05646402106' where code ='05246000023'
update dbo.Okatok set Oktmo = '05646402111' where code ='05246000007'

update dbo.Okatok set Oktmo = '05646404101' where code ='05246000001'
update dbo.Okatok set Oktmo = '05646404101' where code ='05246000008'
update dbo.Okatok set Oktmo = '05646404106' where code ='05246000004'
update dbo.Okatok set Oktmo = '05646404106' where code ='05506000002'
update dbo.Okatok set Oktmo = '05646404111' where code ='05246000003'
update dbo.Okatok set Oktmo = '05646404116' where code ='05246000019'
update dbo.Okatok set Oktmo = '05646404121' where code ='05246000008'

update dbo.Okatok set Oktmo = '05646407101' where code ='05246000010'
update dbo.Okatok set Oktmo = '05646407106' where code ='05246000005'

update dbo.Okatok set Oktmo = '05646410101' where code ='05246000015'
update dbo.Okatok set Oktmo = '05646410106' where code ='05246000021'
update dbo.Okatok set Oktmo = '05646410111' where code ='05246000024'

update dbo.Okatok set Oktmo = '05646413101' where code ='05246000017'
update dbo.Okatok set Oktmo = '05646413106' where code ='05246000002'
update dbo.Okatok set Oktmo = '05646413111' where code ='05246000025'
update dbo.Okatok set Oktmo = '05646413116' where code ='05246000013'
update dbo.Okatok set Oktmo = '05646413121' where code ='05246000014'

update dbo.Okatok set Oktmo = '05646415101' where code ='05246000018'
update dbo.Okatok set Oktmo = '05646415106' where code ='05246000011'
update dbo.Okatok set Oktmo = '05646415111' where code ='05246000012'
update dbo.Okatok set Oktmo = '05646415111' where code ='05253000013'
update dbo.Okatok set Oktmo = '05646415116' where code ='05220000019'
update dbo.Okatok set Oktmo = '05646415116' where code ='05228000012'
update dbo.Okatok set Oktmo = '05646415116' where code ='05246000016'

update dbo.Okatok set Oktmo = '05646418101' where code ='05220000025'
update dbo.Okatok set Oktmo = '05646418101' where code ='05246000012'
update dbo.Okatok set Oktmo = '05646418101' where code ='05246000020'
update dbo.Okatok set Oktmo = '05646418101' where code ='05253000013'
update dbo.Okatok set Oktmo = '05646418106' where code ='05246000022'

update dbo.Okatok set Oktmo = '05646418111' where code ='05246000009'

update dbo.Okatok set Oktmo = '05648151051' where code ='05248551000'
update dbo.Okatok set Oktmo = '05648151106' where code ='05248000003'
update dbo.Okatok set Oktmo = '05648151111' where code ='05248000004'
update dbo.Okatok set Oktmo = '05648151116' where code ='05248000027'
update dbo.Okatok set Oktmo = '05648151121' where code ='05248000008'
update dbo.Okatok set Oktmo = '05648151126' where code ='05248000023'
update dbo.Okatok set Oktmo = '05648151131' where code ='05248000026'

update dbo.Okatok set Oktmo = '05648153051' where code ='05248553000'
update dbo.Okatok set Oktmo = '05648153106' where code ='05248000002'
update dbo.Okatok set Oktmo = '05648153106' where code ='05259000002'
update dbo.Okatok set Oktmo = '05648153116' where code ='05248000025'
update dbo.Okatok set Oktmo = '05648153121' where code ='05248000010'
update dbo.Okatok set Oktmo = '05648153126' where code ='05248000028'

update dbo.Okatok set Oktmo = '05648155051' where code ='05248555000'
update dbo.Okatok set Oktmo = '05648155106' where code ='05248000012'
update dbo.Okatok set Oktmo = '05648155116' where code ='05248000018'
update dbo.Okatok set Oktmo = '05648155121' where code ='05248000031'

update dbo.Okatok set Oktmo = '05648158051' where code ='05248558000'
update dbo.Okatok set Oktmo = '05648158106' where code ='05248000011'

update dbo.Okatok set Oktmo = '05648161051' where code ='05248561000'

update dbo.Okatok set Oktmo = '05648170051' where code ='05248570000'
update dbo.Okatok set Oktmo = '05648170106' where code ='05237000021'
update dbo.Okatok set Oktmo = '05648170106' where code ='05248000017'

update dbo.Okatok set Oktmo = '05648402101' where code ='05248000005'

update dbo.Okatok set Oktmo = '05648402106' where code ='05248000013'
update dbo.Okatok set Oktmo = '05648402111' where code ='05248000016'
update dbo.Okatok set Oktmo = '05648402116' where code ='05248000020'
update dbo.Okatok set Oktmo = '05648402121' where code ='05248000030'
update dbo.Okatok set Oktmo = '05648402126' where code ='05248000006'
update dbo.Okatok set Oktmo = '05648402131' where code ='05248000024'

update dbo.Okatok set Oktmo = '05648404101' where code ='05248000007'
update dbo.Okatok set Oktmo = '05648404106' where code ='05248000019'
update dbo.Okatok set Oktmo = '05648404111' where code ='05248000029'
update dbo.Okatok set Oktmo = '05648404121' where code ='05248000022'

update dbo.Okatok set Oktmo = '05650156051' where code ='05250556000'
update dbo.Okatok set Oktmo = '05650156106' where code ='05250000004'
update dbo.Okatok set Oktmo = '05650156111' where code ='05250000005'
update dbo.Okatok set Oktmo = '05650156116' where code ='05250000007'
update dbo.Okatok set Oktmo = '05650156121' where code ='05250000012'

update dbo.Okatok set Oktmo = '05650402101' where code ='05250000003'
update dbo.Okatok set Oktmo = '05650402106' where code ='05250000014'
update dbo.Okatok set Oktmo = '05650402111' where code ='05250000019'
update dbo.Okatok set Oktmo = '05650402111' where code ='05259000013'
update dbo.Okatok set Oktmo = '05650402116' where code ='05250000018'
update dbo.Okatok set Oktmo = '05650402121' where code ='05250000023'

update dbo.Okatok set Oktmo = '05650407101' where code ='05250000011'
update dbo.Okatok set Oktmo = '05650407106' where code ='05250000002'
update dbo.Okatok set Oktmo = '05650407106' where code ='05255000004'
update dbo.Okatok set Oktmo = '05650407111' where code ='05250000011'
update dbo.Okatok set Oktmo = '05650407111' where code ='05250000013'

update dbo.Okatok set Oktmo = '05650413101' where code ='05250000015'
update dbo.Okatok set Oktmo = '05650413106' where code ='05250000022'

update dbo.Okatok set Oktmo = '05650422101' where code ='05250000020'
update dbo.Okatok set Oktmo = '05650422106' where code ='05250000016'

update dbo.Okatok set Oktmo = '05650425101' where code ='05250000001'
update dbo.Okatok set Oktmo = '05650425106' where code ='05220000014'
update dbo.Okatok set Oktmo = '05650425106' where code ='05250000008'
update dbo.Okatok set Oktmo = '05650425116' where code ='05250000010'
update dbo.Okatok set Oktmo = '05650425121' where code ='05250000017'
update dbo.Okatok set Oktmo = '05650425126' where code ='05250000021'
update dbo.Okatok set Oktmo = '05650425131' where code ='05250000024'

update dbo.Okatok set Oktmo = '05653158051' where code ='05253558000'
update dbo.Okatok set Oktmo = '05653158106' where code ='05253000007'
update dbo.Okatok set Oktmo = '05653158111' where code ='05253000015'
update dbo.Okatok set Oktmo = '05653158116' where code ='05253000016'
update dbo.Okatok set Oktmo = '05653158121' where code ='05253000023'
update dbo.Okatok set Oktmo = '05653158121' where code ='05253000024'
update dbo.Okatok set Oktmo = '05653158126' where code ='05253000019'
update dbo.Okatok set Oktmo = '05653158126' where code ='05253558000'
update dbo.Okatok set Oktmo = '05653158131' where code ='05253000018'
update dbo.Okatok set Oktmo = '05653158136' where code ='05253000017'
update dbo.Okatok set Oktmo = '05653158141' where code ='05253000024'

update dbo.Okatok set Oktmo = '05653410101' where code ='05253000010'
update dbo.Okatok set Oktmo = '05653410106' where code ='05253000011'
update dbo.Okatok set Oktmo = '05653410111' where code ='05246000012'
update dbo.Okatok set Oktmo = '05653410111' where code ='05253000013'
update dbo.Okatok set Oktmo = '05653410116' where code ='05253000014'
update dbo.Okatok set Oktmo = '05653410121' where code ='05253000021'
update dbo.Okatok set Oktmo = '05653410126' where code ='05253000022'

update dbo.Okatok set Oktmo = '05653419101' where code ='05253000020'
update dbo.Okatok set Oktmo = '05653419106' where code ='05253000003'
update dbo.Okatok set Oktmo = '05653419111' where code ='05253000006'
update dbo.Okatok set Oktmo = '05653419116' where code ='05253000012'

update dbo.Okatok set Oktmo = '05653422101' where code ='05253000002'

update dbo.Okatok set Oktmo = '05653425101' where code ='05253000001'
update dbo.Okatok set Oktmo = '05653425106' where code ='05253000004'
update dbo.Okatok set Oktmo = '05653425111' where code ='05253000005'
update dbo.Okatok set Oktmo = '05653425116' where code ='05212556000'
update dbo.Okatok set Oktmo = '05653425116' where code ='05253000008'
update dbo.Okatok set Oktmo = '05653425121' where code ='05253000009'

update dbo.Okatok set Oktmo = '05655416101' where code ='05255000013'
update dbo.Okatok set Oktmo = '05655416106' where code ='05255000008'
update dbo.Okatok set Oktmo = '05655416111' where code ='05255000015'
update dbo.Okatok set Oktmo = '05655416116' where code ='05255000021'
update dbo.Okatok set Oktmo = '05655416121' where code ='05255000023'
update dbo.Okatok set Oktmo = '05655416126' where code ='05255000025'
update dbo.Okatok set Oktmo = '05655416131' where code ='05255000026'

update dbo.Okatok set Oktmo = '05655437101' where code ='05255000001'
update dbo.Okatok set Oktmo = '05655437106' where code ='05255000003'
update dbo.Okatok set Oktmo = '05655437111' where code ='05250000002'
update dbo.Okatok set Oktmo = '05655437111' where code ='05255000004'
update dbo.Okatok set Oktmo = '05655437116' where code ='05255000005'
update dbo.Okatok set Oktmo = '05655437121' where code ='05255000006'
update dbo.Okatok set Oktmo = '05655437126' where code ='05255000007'
update dbo.Okatok set Oktmo = '05655437131' where code ='05255000009'
update dbo.Okatok set Oktmo = '05655437136' where code ='05255000010'
update dbo.Okatok set Oktmo = '05655437141' where code ='05205000000'
update dbo.Okatok set Oktmo = '05655437141' where code ='05255000012'
update dbo.Okatok set Oktmo = '05655437146' where code ='05255000016'
update dbo.Okatok set Oktmo = '05655437151' where code ='05220000017'
update dbo.Okatok set Oktmo = '05655437151' where code ='05228000011'
update dbo.Okatok set Oktmo = '05655437151' where code ='05255000017'
update dbo.Okatok set Oktmo = '05655437156' where code ='05220000017'
update dbo.Okatok set Oktmo = '05655437156' where code ='05228000011'
update dbo.Okatok set Oktmo = '05655437156' where code ='05255000017'
update dbo.Okatok set Oktmo = '05655437156' where code ='05255000019'
update dbo.Okatok set Oktmo = '05655437161' where code ='05255000001'
update dbo.Okatok set Oktmo = '05655437161' where code ='05255000020'
update dbo.Okatok set Oktmo = '05655437166' where code ='05220000024'
update dbo.Okatok set Oktmo = '05655437166' where code ='05255000022'
update dbo.Okatok set Oktmo = '05655437171' where code ='05255000024'
update dbo.Okatok set Oktmo = '05655437176' where code ='05255000027'
update dbo.Okatok set Oktmo = '05655437186' where code ='05255000029'
update dbo.Okatok set Oktmo = '05655437191' where code ='05255000030'
update dbo.Okatok set Oktmo = '05655437196' where code ='05255000032'

update dbo.Okatok set Oktmo = '05655440101' where code ='05255000031'
update dbo.Okatok set Oktmo = '05655440106' where code ='05212000003'
update dbo.Okatok set Oktmo = '05655440106' where code ='05255000002'
update dbo.Okatok set Oktmo = '05655440116' where code ='05255000014'
update dbo.Okatok set Oktmo = '05655440121' where code ='05255000018'

update dbo.Okatok set Oktmo = '05657158051' where code ='05257558000'

update dbo.Okatok set Oktmo = '05657165051' where code ='05257565000'

update dbo.Okatok set Oktmo = '05657413101' where code ='05257000008'
update dbo.Okatok set Oktmo = '05657413106' where code ='05257000003'
update dbo.Okatok set Oktmo = '05657413111' where code ='05257000013'
update dbo.Okatok set Oktmo = '05657413116' where code ='05257000002'

update dbo.Okatok set Oktmo = '05657422106' where code ='05257000006'
update dbo.Okatok set Oktmo = '05657422111' where code ='05257000017'

update dbo.Okatok set Oktmo = '05657425101' where code ='05257000014'
update dbo.Okatok set Oktmo = '05657425106' where code ='05257000004'
update dbo.Okatok set Oktmo = '05657425111' where code ='05257000012'
update dbo.Okatok set Oktmo = '05657425116' where code ='05257000018'

update dbo.Okatok set Oktmo = '05657428101' where code ='05257000019'
update dbo.Okatok set Oktmo = '05657428106' where code ='05257000009'
update dbo.Okatok set Oktmo = '05657428111' where code ='05257000016'
update dbo.Okatok set Oktmo = '05657428116' where code ='05257000007'
update dbo.Okatok set Oktmo = '05657428121' where code ='05257000015'

update dbo.Okatok set Oktmo = '05657432101' where code ='05257000020'
update dbo.Okatok set Oktmo = '05657432106' where code ='05246000025'
update dbo.Okatok set Oktmo = '05657432106' where code ='05257000005'

update dbo.Okatok set Oktmo = '05659407101' where code ='05259000004'
update dbo.Okatok set Oktmo = '05659407101' where code ='05259000005'
update dbo.Okatok set Oktmo = '05659407106' where code ='05259000006'
update dbo.Okatok set Oktmo = '05659407111' where code ='05259000009'
update dbo.Okatok set Oktmo = '05659407116' where code ='05259000005'

update dbo.Okatok set Oktmo = '05659413101' where code ='05259000012'
update dbo.Okatok set Oktmo = '05659413101' where code ='05259000018'
update dbo.Okatok set Oktmo = '05659413106' where code ='05259000017'
update dbo.Okatok set Oktmo = '05659413106' where code ='05259000018'
update dbo.Okatok set Oktmo = '05659413111' where code ='05259000018'

update dbo.Okatok set Oktmo = '05659416101' where code ='05214000021'
update dbo.Okatok set Oktmo = '05659416101' where code ='05226000013'
update dbo.Okatok set Oktmo = '05659416101' where code ='05259000015'
update dbo.Okatok set Oktmo = '05659416106' where code ='05259000010'

update dbo.Okatok set Oktmo = '05659419101' where code ='05259000019'
update dbo.Okatok set Oktmo = '05659419106' where code ='05259000003'
update dbo.Okatok set Oktmo = '05659419111' where code ='05259000007'
update dbo.Okatok set Oktmo = '05659419121' where code ='05220000017'
update dbo.Okatok set Oktmo = '05659419121' where code ='05228000011'
update dbo.Okatok set Oktmo = '05659419121' where code ='05255000017'
update dbo.Okatok set Oktmo = '05659419121' where code ='05259000011'
update dbo.Okatok set Oktmo = '05659419126' where code ='05259000013'
update dbo.Okatok set Oktmo = '05659419131' where code ='05259000014'

update dbo.Okatok set Oktmo = '05659422101' where code ='05259000001'
update dbo.Okatok set Oktmo = '05659422106' where code ='05248000002'
update dbo.Okatok set Oktmo = '05659422106' where code ='05259000002'

update dbo.Okatok set Oktmo = '05701000001' where code ='05214554000'

update dbo.Okatok set Oktmo = '05701000106' where code ='05401367002'

update dbo.Okatok set Oktmo = '05701000116' where code ='05401372002'

update dbo.Okatok set Oktmo = '05701000121' where code ='05401367003'

update dbo.Okatok set Oktmo = '05701000126' where code ='05401376003'

update dbo.Okatok set Oktmo = '05703000001' where code ='05403000000'

update dbo.Okatok set Oktmo = '05705000001' where code ='05405000000'

update dbo.Okatok set Oktmo = '05705000126' where code ='05255000032'

update dbo.Okatok set Oktmo = '05706000001' where code ='05506000000'
update dbo.Okatok set Oktmo = '05706000106' where code ='05506000002'
update dbo.Okatok set Oktmo = '05706000111' where code ='05506000003'

update dbo.Okatok set Oktmo = '05707000001' where code ='05407000000'
update dbo.Okatok set Oktmo = '05707000106' where code ='05205000000'
update dbo.Okatok set Oktmo = '05707000106' where code ='05255000012'
update dbo.Okatok set Oktmo = '05707000116' where code ='05205000004'
update dbo.Okatok set Oktmo = '05707000121' where code ='05407000007'
update dbo.Okatok set Oktmo = '05707000126' where code ='0520500002 '
update dbo.Okatok set Oktmo = '05707000131' where code ='05205000   '
update dbo.Okatok set Oktmo = '05707000136' where code ='05205000001'

update dbo.Okatok set Oktmo = '05708000001' where code ='05408000000'

update dbo.Okatok set Oktmo = '05708000106' where code ='05207002   '

update dbo.Okatok set Oktmo = '05708000111' where code ='05217000011'
update dbo.Okatok set Oktmo = '05708000111' where code ='05408000005'

update dbo.Okatok set Oktmo = '05708000121' where code ='05408000004'

update dbo.Okatok set Oktmo = '05711000001' where code ='05411000000'
update dbo.Okatok set Oktmo = '05711000106' where code ='05411000002'
update dbo.Okatok set Oktmo = '05711000111' where code ='05217000011'
update dbo.Okatok set Oktmo = '05711000111' where code ='05408000005'
update dbo.Okatok set Oktmo = '05711000111' where code ='05411000003'
update dbo.Okatok set Oktmo = '05711000116' where code ='05411000004'
update dbo.Okatok set Oktmo = '05711000121' where code ='05411000005'
update dbo.Okatok set Oktmo = '05711000126' where code ='05411000006'
update dbo.Okatok set Oktmo = '05711000131' where code ='05411000007'
update dbo.Okatok set Oktmo = '05711000136' where code ='05411000009'
update dbo.Okatok set Oktmo = '05711000141' where code ='05411000010'
update dbo.Okatok set Oktmo = '05711000146' where code ='05411000011'
update dbo.Okatok set Oktmo = '05711000151' where code ='05411000012'
update dbo.Okatok set Oktmo = '05711000156' where code ='05202000018'
update dbo.Okatok set Oktmo = '05711000156' where code ='05411000013'
update dbo.Okatok set Oktmo = '05711000161' where code ='05411000014'
update dbo.Okatok set Oktmo = '05711000166' where code ='05411000015'
update dbo.Okatok set Oktmo = '05711000171' where code ='05411000017'
update dbo.Okatok set Oktmo = '05711000176' where code ='05411000018'
update dbo.Okatok set Oktmo = '05711000181' where code ='05411000019'
update dbo.Okatok set Oktmo = '05711000186' where code ='05411000020'
update dbo.Okatok set Oktmo = '05711000191' where code ='05411000021'
update dbo.Okatok set Oktmo = '05711000196' where code ='05411000022'
update dbo.Okatok set Oktmo = '05711000201' where code ='05411000016'
update dbo.Okatok set Oktmo = '05711000206' where code ='05411000008'

update dbo.Okatok set Oktmo = '05714000001' where code ='05414000000'
update dbo.Okatok set Oktmo = '05714000106' where code ='05230000000'
update dbo.Okatok set Oktmo = '05714000111' where code ='05414000001'
update dbo.Okatok set Oktmo = '05714000116' where code ='05414000002'

update dbo.Okatok set Oktmo = '05717000001' where code ='05417000000'
update dbo.Okatok set Oktmo = '05717000106' where code ='05417000001'
update dbo.Okatok set Oktmo = '05717000111' where code ='05417000003'
update dbo.Okatok set Oktmo = '05717000116' where code ='05417000004'
update dbo.Okatok set Oktmo = '05717000121' where code ='05417000005'
update dbo.Okatok set Oktmo = '05717000126' where code ='05417000007'
update dbo.Okatok set Oktmo = '05717000131' where code ='05417000008'
update dbo.Okatok set Oktmo = '05717000141' where code ='05417000002'
update dbo.Okatok set Oktmo = '05717000146' where code ='05417000011'
update dbo.Okatok set Oktmo = '05717000151' where code ='05417000006'
update dbo.Okatok set Oktmo = '05717000156' where code ='05417000010'

update dbo.Okatok set Oktmo = '05720000001' where code ='05420000000'

update dbo.Okatok set Oktmo = '05723000001' where code ='05423000000'

update dbo.Okatok set Oktmo = '05723000106' where code ='05423000002'

update dbo.Okatok set Oktmo = '05723000116' where code ='05423000004'

update dbo.Okatok set Oktmo = '05723000121' where code ='05207000003'
update dbo.Okatok set Oktmo = '05723000121' where code ='05423000005'

update dbo.Okatok set Oktmo = '05723000126' where code ='05423000006'

update dbo.Okatok set Oktmo = '05723000131' where code ='05423000007'

update dbo.Okatok set Oktmo = '05723000136' where code ='05423000008'

update dbo.Okatok set Oktmo = '05723000141' where code ='05214000026'

update dbo.Okatok set Oktmo = '05723000146' where code ='05423000010'

update dbo.Okatok set Oktmo = '05723000151' where code ='05423000012'

update dbo.Okatok set Oktmo = '05723000156' where code ='05423000013'

update dbo.Okatok set Oktmo = '05723000161' where code ='05423000014'

update dbo.Okatok set Oktmo = '05723000166' where code ='05207000019'
update dbo.Okatok set Oktmo = '05723000166' where code ='05226000009'
update dbo.Okatok set Oktmo = '05723000166' where code ='05423000015'

update dbo.Okatok set Oktmo = '05723000171' where code ='05423000016'

update dbo.Okatok set Oktmo = '05723000176' where code ='05234000010'
update dbo.Okatok set Oktmo = '05723000176' where code ='05423000017'

update dbo.Okatok set Oktmo = '05723000181' where code ='05423000018'

update dbo.Okatok set Oktmo = '05723000186' where code ='05423000019'

update dbo.Okatok set Oktmo = '05723000191' where code ='05423000020'

update dbo.Okatok set Oktmo = '05723000196' where code ='05234000011'
update dbo.Okatok set Oktmo = '05723000196' where code ='05423000021'

update dbo.Okatok set Oktmo = '05723000201' where code ='05423000022'

update dbo.Okatok set Oktmo = '05723000206' where code ='05423000023'

update dbo.Okatok set Oktmo = '05723000211' where code ='05423000025'

update dbo.Okatok set Oktmo = '05723000216' where code ='05423000026'

update dbo.Okatok set Oktmo = '05723000221' where code ='05423000027'

update dbo.Okatok set Oktmo = '05723000226' where code ='05423000029'

update dbo.Okatok set Oktmo = '05723000231' where code ='05423000030'

update dbo.Okatok set Oktmo = '05723000236' where code ='05423000031'

update dbo.Okatok set Oktmo = '05723000241' where code ='05423000032'

update dbo.Okatok set Oktmo = '05723000246' where code ='05220000029'
update dbo.Okatok set Oktmo = '05723000246' where code ='05237000036'
update dbo.Okatok set Oktmo = '05723000246' where code ='05423000033'

update dbo.Okatok set Oktmo = '05723000251' where code ='05423000035'

update dbo.Okatok set Oktmo = '05723000256' where code ='05423000036'

update dbo.Okatok set Oktmo = '05723000261' where code ='05423000037'

update dbo.Okatok set Oktmo = '05723000266' where code ='05423000038'

update dbo.Okatok set Oktmo = '05723000271' where code ='05230000017'
update dbo.Okatok set Oktmo = '05723000271' where code ='05423000028'

update dbo.Okatok set Oktmo = '05723000276' where code ='05423000034'

update dbo.Okatok set Oktmo = '05723000286' where code ='05423000024'

update dbo.Okatok set Oktmo = '05747000001' where code ='05547000000'

update dbo.Okatok set Oktmo = '05747000056' where code ='05547553000'

update dbo.Okatok set Oktmo = '05747000061' where code ='05547557000'
");
        }
        public void Revert()
        {
        }
        #endregion
    }
}
