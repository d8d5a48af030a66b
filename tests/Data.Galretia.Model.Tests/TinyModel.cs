using System.Data.EntityClient;
using System.Data.Mapping;
using System.Data.Metadata.Edm;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml;
using Data.Galretia.Model.Old;

namespace Data.Galretia.Model.Tests
{
    /// <summary>
    /// Two sets of the model (UserGroup and its AccessList) as CSDL, SSDL and MSL, opened over a
    /// SQL Server connection that is never opened.
    /// </summary>
    internal static class TinyModel
    {
        private const string Csdl = @"<Schema Namespace='YasenModelOld' Alias='Self' xmlns='http://schemas.microsoft.com/ado/2008/09/edm'>
  <EntityContainer Name='YasenOldEntities'>
    <EntitySet Name='UserGroup' EntityType='Self.UserGroup' />
    <EntitySet Name='AccessList' EntityType='Self.AccessList' />
    <AssociationSet Name='FK_AccessList_UserGroup' Association='Self.FK_AccessList_UserGroup'>
      <End Role='UserGroup' EntitySet='UserGroup' /><End Role='AccessList' EntitySet='AccessList' />
    </AssociationSet>
  </EntityContainer>
  <EntityType Name='UserGroup'>
    <Key><PropertyRef Name='UserGroupId' /></Key>
    <Property Name='UserGroupId' Type='Guid' Nullable='false' />
    <Property Name='Name' Type='String' />
    <Property Name='Active' Type='Boolean' Nullable='false' />
    <Property Name='Description' Type='String' />
    <NavigationProperty Name='AccessList' Relationship='Self.FK_AccessList_UserGroup' FromRole='UserGroup' ToRole='AccessList' />
  </EntityType>
  <EntityType Name='AccessList'>
    <Key><PropertyRef Name='AccessListId' /></Key>
    <Property Name='AccessListId' Type='Guid' Nullable='false' />
    <Property Name='ObjectId' Type='String' />
    <Property Name='ObjectType' Type='String' />
    <Property Name='AccessActionId' Type='Int32' Nullable='false' />
    <Property Name='UserGroupId' Type='Guid' Nullable='false' />
    <Property Name='ObjectGuid' Type='Guid' />
    <NavigationProperty Name='UserGroup' Relationship='Self.FK_AccessList_UserGroup' FromRole='AccessList' ToRole='UserGroup' />
  </EntityType>
  <Association Name='FK_AccessList_UserGroup'>
    <End Role='UserGroup' Type='Self.UserGroup' Multiplicity='1' />
    <End Role='AccessList' Type='Self.AccessList' Multiplicity='*' />
    <ReferentialConstraint>
      <Principal Role='UserGroup'><PropertyRef Name='UserGroupId' /></Principal>
      <Dependent Role='AccessList'><PropertyRef Name='UserGroupId' /></Dependent>
    </ReferentialConstraint>
  </Association>
</Schema>";

        private const string Ssdl = @"<Schema Namespace='YasenModelOld.Store' Alias='Self' Provider='System.Data.SqlClient' ProviderManifestToken='2008' xmlns='http://schemas.microsoft.com/ado/2009/02/edm/ssdl'>
  <EntityContainer Name='YasenModelOldStoreContainer'>
    <EntitySet Name='UserGroup' EntityType='Self.UserGroup' Schema='dbo' />
    <EntitySet Name='AccessList' EntityType='Self.AccessList' Schema='dbo' />
  </EntityContainer>
  <EntityType Name='UserGroup'>
    <Key><PropertyRef Name='UserGroupId' /></Key>
    <Property Name='UserGroupId' Type='uniqueidentifier' Nullable='false' />
    <Property Name='Name' Type='nvarchar' MaxLength='255' />
    <Property Name='Active' Type='bit' Nullable='false' />
    <Property Name='Description' Type='nvarchar(max)' />
  </EntityType>
  <EntityType Name='AccessList'>
    <Key><PropertyRef Name='AccessListId' /></Key>
    <Property Name='AccessListId' Type='uniqueidentifier' Nullable='false' />
    <Property Name='ObjectId' Type='nvarchar' MaxLength='50' />
    <Property Name='ObjectType' Type='nvarchar' MaxLength='255' />
    <Property Name='AccessActionId' Type='int' Nullable='false' />
    <Property Name='UserGroupId' Type='uniqueidentifier' Nullable='false' />
    <Property Name='ObjectGuid' Type='uniqueidentifier' />
  </EntityType>
</Schema>";

        private const string Msl = @"<Mapping Space='C-S' xmlns='http://schemas.microsoft.com/ado/2008/09/mapping/cs'>
  <EntityContainerMapping StorageEntityContainer='YasenModelOldStoreContainer' CdmEntityContainer='YasenOldEntities'>
    <EntitySetMapping Name='UserGroup'><EntityTypeMapping TypeName='YasenModelOld.UserGroup'><MappingFragment StoreEntitySet='UserGroup'>
      <ScalarProperty Name='UserGroupId' ColumnName='UserGroupId' /><ScalarProperty Name='Name' ColumnName='Name' />
      <ScalarProperty Name='Active' ColumnName='Active' /><ScalarProperty Name='Description' ColumnName='Description' />
    </MappingFragment></EntityTypeMapping></EntitySetMapping>
    <EntitySetMapping Name='AccessList'><EntityTypeMapping TypeName='YasenModelOld.AccessList'><MappingFragment StoreEntitySet='AccessList'>
      <ScalarProperty Name='AccessListId' ColumnName='AccessListId' /><ScalarProperty Name='ObjectId' ColumnName='ObjectId' />
      <ScalarProperty Name='ObjectType' ColumnName='ObjectType' /><ScalarProperty Name='AccessActionId' ColumnName='AccessActionId' />
      <ScalarProperty Name='UserGroupId' ColumnName='UserGroupId' /><ScalarProperty Name='ObjectGuid' ColumnName='ObjectGuid' />
    </MappingFragment></EntityTypeMapping></EntitySetMapping>
  </EntityContainerMapping>
</Mapping>";

        private static XmlReader Read(string xml)
        {
            return XmlReader.Create(new StringReader(xml));
        }

        public static YasenOldEntities Open()
        {
            var edm = new EdmItemCollection(new[] { Read(Csdl) });
            var store = new StoreItemCollection(new[] { Read(Ssdl) });
            var mapping = new StorageMappingItemCollection(edm, store, new[] { Read(Msl) });
            var workspace = new MetadataWorkspace();
            workspace.RegisterItemCollection(edm);
            workspace.RegisterItemCollection(store);
            workspace.RegisterItemCollection(mapping);
            workspace.RegisterItemCollection(new ObjectItemCollection());
            workspace.LoadFromAssembly(typeof(UserGroup).Assembly);
            var connection = new EntityConnection(workspace, new SqlConnection("Data Source=127.0.0.1;Initial Catalog=Yasen;Integrated Security=True"));
            return new YasenOldEntities(connection);
        }
    }
}
