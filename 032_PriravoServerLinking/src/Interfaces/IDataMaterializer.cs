/*
 * Declares the mapping between table names and entity types, and loads one entity by table name
 * and key, given either as a single string id or as named key values.
 */
using System;
using System.Collections.Generic;
using Torsalin.Common.DataBase;
using System.Reflection;
using Priravo.Server.Linking.Model;

namespace Priravo.Server.Linking.Interfaces
{
    public interface IDataMaterializer
    {
        Type GetTypeByTableName(TableName tableName);
        TableName GetTableNameByEntityType(Type type);
        TableName GetTableNameByName(string name);
        PropertyInfo[] GetKeyProperties(Type type);
        object MaterializeData(TableName tableName, string keyId);
        EntityStorageStatusEnum GetEntityStorageStatus(Type t);
        object MaterializeData(TableName tableName, Dictionary<string, object> keyValues);
    }
}
