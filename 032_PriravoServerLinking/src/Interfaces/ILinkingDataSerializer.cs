/*
 * Declares conversion of table rows or plain objects into arrays of serialized elements, and
 * conversion back to an object named by its type's full name.
 */
using System;
using System.Collections.Generic;
using Torsalin.Common.DataBase;

namespace Priravo.Server.Linking.Interfaces
{
    public interface ILinkingDataSerializer
    {
        Type SerializedElementType { get; }
        object[] SerializeData(TableName tableName, string keyId);
        object[] SerializeData(TableName tableName, Dictionary<string, object> keyValues);
        object[] SerializeData(object data);
        object Deserialize(object source, string typeFullName);
    }
}
