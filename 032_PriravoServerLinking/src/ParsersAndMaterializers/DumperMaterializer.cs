/*
 * Abstract base for linking serializers whose serialized elements are byte arrays; subclasses
 * supply serialization by table name with a string or dictionary key, serialization of a given
 * object, and deserialization by type full name.
 */
using System;
using System.Collections.Generic;
using Priravo.Server.Linking.Interfaces;
using Torsalin.Common.DataBase;

namespace Priravo.Server.Linking.ParsersAndMaterializers
{
	public abstract class DumperMaterializer : ILinkingDataSerializer
	{
		public System.Type SerializedElementType
		{
			get { return typeof(byte[]); }
		}
		#region IDataMaterializer implementation
		public abstract object[] SerializeData(TableName tableName, string keyId);

		public abstract object[] SerializeData(object data);
		#endregion

		#region ILinkingDataSerializer implementation
		public abstract object Deserialize(object source,string typeFullName);

		public abstract object[] SerializeData(TableName tableName, Dictionary<string, object> keyValues);
		#endregion

	}
}
