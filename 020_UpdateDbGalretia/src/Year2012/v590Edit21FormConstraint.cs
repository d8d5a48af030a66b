/*
 * Adds five _AbonentRouting rules for the district abonent "99004" and switches the TableType
 * extended property of Yasen.PeopleType and Yasen.TechnicType from 'G' to 'L'. Each rule pairs a
 * cVip mask with a cRetranslateVip and sets lRetranslate to true. Revert deletes the rules by
 * their nOrder range, drops two indexes when present and restores 'G'.
 */
using System.Linq;
using ELNOVIK.Migrator.Framework;
using UpdateDb.Galretia.Year2012.Model;

namespace UpdateDb.Galretia.Year2012
{
    [Migration(590)]
    public class v590Edit21FormConstraint : IMigration
    {
        public ITransformationProvider Database { get; set; }

        public string Name
        {
            get { return "Добавление маршрутизации для ФО и изменение типа справчоников Типов людей и техники"; }
        }

        public void Apply()
        {
            // nOrder runs from 99010 to 99050 in steps of 10, which is the range Revert deletes. A
            // rule added here needs an nOrder inside that range or Revert will leave it behind.
            // For example, mask "15???" routes through "15086", the abonent that migration 580
            // renames to the Чита air base.
            AbonentRouting01032012[] arrRouting = {
                new AbonentRouting01032012(){
cMyMaskVip= "99004",
cMaskVip= "09???",
cRetranslateVip= "09071",
lRetranslate=true,
nOrder=99010},
new AbonentRouting01032012(){
cMyMaskVip= "99004",
cMaskVip= "10???",
cRetranslateVip= "10080",
lRetranslate=true,
nOrder=99020},
new AbonentRouting01032012(){
cMyMaskVip= "99004",
cMaskVip= "15???",
cRetranslateVip= "15086",
lRetranslate=true,
nOrder=99030},
new AbonentRouting01032012(){
cMyMaskVip= "99004",
cMaskVip= "12???",
cRetranslateVip= "12001",
lRetranslate=true,
nOrder=99040},
new AbonentRouting01032012(){
cMyMaskVip= "99004",
cMaskVip= "52???",
cRetranslateVip= "52001",
lRetranslate=true,
nOrder=99050}};
            // All five rules are inserted in a single Insert call built from the object array.
            Database.Insert("_AbonentRouting", arrRouting);

            // Each property is dropped before being added again because sp_addextendedproperty
            // raises an error when the property already exists. The drop in turn expects the
            // property set by migration 60 to be present.
            Database.ExecuteNonQuery(
                "EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'yasen', @level1type=N'TABLE',@level1name=N'PeopleType'");
            Database.ExecuteNonQuery(
                "EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'yasen', @level1type=N'TABLE',@level1name=N'TechnicType'");

            Database.ExecuteNonQuery(
                "EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'L' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'PeopleType'");
            Database.ExecuteNonQuery(
                "EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'L' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'TechnicType'");
        }

        public void Revert()
        {
            // BETWEEN is inclusive, so rows with nOrder 99010 and 99050 are deleted along with
            // anything else in that range.
            Database.ExecuteNonQuery(
                "delete from _AbonentRouting where nOrder between 99010 and 99050");

            // Each index removal is guarded by IndexExists, so Revert still runs after migration
            // 591 has already dropped the same two indexes.
            if (
                Database.IndexExists("IX_PeopleType_TipCode_Name_Year",
                    new SchemaQualifiedObjectName {Schema = "Yasen", Name = "PeopleType"}))
                Database.RemoveIndex("IX_PeopleType_TipCode_Name_Year",
                    new SchemaQualifiedObjectName { Schema = "Yasen", Name = "PeopleType" });

            if (
                Database.IndexExists("IX_TechnicType_SrCode_Name_Year",
                    new SchemaQualifiedObjectName { Schema = "Yasen", Name = "TechnicType" }))
                Database.RemoveIndex("IX_TechnicType_SrCode_Name_Year",
                    new SchemaQualifiedObjectName { Schema = "Yasen", Name = "TechnicType" });

            Database.ExecuteNonQuery(
                "EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'yasen', @level1type=N'TABLE',@level1name=N'PeopleType'");
            Database.ExecuteNonQuery(
                "EXEC sys.sp_dropextendedproperty @name=N'TableType' , @level0type=N'SCHEMA',@level0name=N'yasen', @level1type=N'TABLE',@level1name=N'TechnicType'");

            Database.ExecuteNonQuery(
                "EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'G' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'PeopleType'");
            Database.ExecuteNonQuery(
                "EXEC sys.sp_addextendedproperty @name=N'TableType', @value=N'G' , @level0type=N'SCHEMA',@level0name=N'Yasen', @level1type=N'TABLE',@level1name=N'TechnicType'");
        }
    }
}
