/*
 * Converts table rows into byte packets and back. For the "_unstructureddata" table, the stored
 * bData bytes are returned as the single element without any header. For any other table, the row
 * graph comes from IDataMaterializer and is written with a DataContractSerializer. The result is
 * cut into chunks of at most 9500 bytes, each with a 10-byte header. Deserialize strips that
 * header when it finds it. The serializer is created on first use and reused by the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.DataBase;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;

namespace Priravo.Server.Linking.ParsersAndMaterializers
{
    public class YasenMaterializer : DumperMaterializer
    {
        /// <summary>
        /// Each call creates a new context from the named context service; the callers dispose it
        /// through using.
        /// </summary>
        private YasenOldEntities CreateContext()
        {
            var cnt = RC.Get<IContextDataService>(contextServiceName);
            var context = cnt.EfContextFactory.GetContext<YasenOldEntities>();
            return context;
        }
         
        string contextServiceName;
        public YasenMaterializer(string contextServiceName)
        {
            this.contextServiceName = contextServiceName;
        }
        byte sendNumber = 0;

        public override object[] SerializeData(TableName tableName, string keyId)
        {
            switch (tableName.Name.ToLower())
            {
                
                case ("_unstructureddata"):
                    using (var context = CreateContext())
                    {
                        var obj = context.C_UnstructuredData.FirstOrDefault(x => x.id == keyId);
                        // A missing row is an error rather than an empty result.
                        if (obj == null) throw new KeyNotFoundException("No unstructured data record with id " + keyId);
                        return (new[] { obj.bData });
                        
                    }
                default:
                    var graph = RC.Get<IDataMaterializer>().MaterializeData(tableName, keyId);
                    return (SerializeData(graph));

            }
        }
        

        public override object[] SerializeData(object graph)
        {
            // This counter is stored in every packet of one call. It starts at 1 and, in the
            // default unchecked context, wraps from 255 to 0.
            sendNumber++;
            MemoryStream source = new MemoryStream();
            using (source)
            {
                serialize(graph, source);
                source.Seek(0, SeekOrigin.Begin);
                byte[] SerializedData = source.ToArray();
                System.Array.Resize<byte>(ref SerializedData, (int)source.Length);
                var messages = new List<byte[]>();
                
                var splitSize = 9500;
                var i = 1;
                // This is the ceiling of length divided by 9500. For example, 20000 bytes give 2 +
                // 1 = 3 chunks of 9500, 9500 and 1000 bytes.
                var count = SerializedData.Length / splitSize + (SerializedData.Length % splitSize > 0 ? 1 : 0);
                for (int start = 0; start < SerializedData.Length; start += splitSize)
                {
                    var size = Math.Min(splitSize, SerializedData.Length - start);
                    byte[] ps = new byte[size];
                    Array.Copy(SerializedData, start, ps, 0, size);
                    var source1 = new List<byte>();
                    // Header layout: four fixed bytes, then the 1-based chunk index as two bytes
                    // high first, then the chunk count as two bytes high first, then the send
                    // counter, then the byte 66, and then the chunk data.
                    source1.AddRange(new byte[] { 32, 32, 35, 2 });
                    // Convert.ToByte throws OverflowException when the index or count reaches
                    // 65536. For the third of three chunks, the four bytes here are 0, 3, 0, 3.
                    source1.Add(Convert.ToByte(i / 256));
                    source1.Add(Convert.ToByte(i % 256));
                    source1.Add(Convert.ToByte(count / 256));
                    source1.Add(Convert.ToByte(count % 256));
                    source1.Add(sendNumber);
                    source1.Add(66);
                    source1.AddRange(ps);
                    messages.Add(source1.ToArray());
                    source1 = null;
                    i++;
                }
                return messages.ToArray();
            }
        }

        DataContractSerializer serializer = null;
        void serialize(object data, MemoryStream mem)
        {
            // The known types are fetched once, on first use, and later calls reuse the same
            // serializer.
            if(serializer == null) serializer = new DataContractSerializer(typeof(object), RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes());
            serializer.WriteObject(mem, data);
        }


        /// <summary>
        /// Reads back a graph written by SerializeData: a packet carries the 10-byte header in
        /// front of the serialised bytes, which is skipped.
        /// </summary>
        public override object Deserialize(object source, string typeFullName)
        {
            var data = (byte[])source;
            // The header is skipped only if the data is longer than 10 bytes and the fixed bytes
            // sit at positions 0 to 3 and 9. Otherwise the whole array, such as headerless bData,
            // is read as serialized data.
            int offset = (data.Length > 10 && data[0] == 32 && data[1] == 32 && data[2] == 35 && data[3] == 2 && data[9] == 66) ? 10 : 0;
            using (var mem = new MemoryStream(data, offset, data.Length - offset))
            {
                if (serializer == null) serializer = new DataContractSerializer(typeof(object), RC.Get<IRawMessageKnownTypeHelper>().GetKnownTypes());
                return serializer.ReadObject(mem);
            }
        }

        public override object[] SerializeData(TableName tableName, Dictionary<string, object> keyValues)
        {
            switch (tableName.Name.ToLower())
            {

                case ("_unstructureddata"):
                    using (var context = CreateContext())
                    {
                        // Throws KeyNotFoundException when keyValues has no "id" entry.
                        var id = keyValues["id"].ToString();
                        var obj = context.C_UnstructuredData.FirstOrDefault(x => x.id == id);
                        if (obj == null) throw new KeyNotFoundException("No unstructured data record with id " + id);
                        return (new[] { obj.bData });

                    }
                default:
                    var graph = RC.Get<IDataMaterializer>().MaterializeData(tableName, keyValues);
                    return (SerializeData(graph));

            }
        }
    }
}
