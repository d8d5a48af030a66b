/*
 * Turns objects into XML strings and back, using the XmlSerializer or DataContractSerializer
 * instances held by SerializerCache. The Obj2XmlStr and XmlStr2Obj methods go through
 * XmlSerializer. The DataContractSerializer methods write without an XML declaration, and the
 * XElement helpers parse the written text again. ExtentedStringWriter reports UTF-8, so a
 * declaration written through it names utf-8 instead of the UTF-16 a StringWriter normally
 * reports.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Text;
using System.Data;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace Torsalin.Common.Serialization
{
    /// <summary>
    /// XML的序列化与反序列化工具类
    /// </summary>
    public static class XmlSerializationHelper
    {
        /// <summary>
        /// 把对象序列化成Xml内容
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="nameSpace">名字空间</param>
        /// <returns>Xml内容</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String Obj2XmlStr(Object obj, String nameSpace)
        {
            // The serializer is looked up by the object's runtime type, so a null obj throws
            // before anything is written.
            var serializer = SerializerCache.GetSerializer(obj.GetType());
            using (var stringWriter = new StringWriter())
            {
                if ((!string.IsNullOrEmpty(nameSpace)))
                {
                    XmlSerializerNamespaces xmlns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to nameSpace makes it the default namespace on the
                    // root. With null or empty nameSpace, the serializer adds its standard xsi and
                    // xsd declarations instead.
                    xmlns.Add(string.Empty, nameSpace);
                    serializer.Serialize(stringWriter, obj, xmlns);

                }
                else
                {
                    serializer.Serialize(stringWriter, obj);
                }

                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// 把对象序列化成Xml内容
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>Xml内容</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String Obj2XmlStr(Object obj)
        {
            return Obj2XmlStr(obj, String.Empty);
        }

        /// <summary>
        /// 把对象序列化成Xml内容
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>Xml内容</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String Obj2XmlStrUtf8(Object obj)
        {
            var serializer = SerializerCache.GetSerializer(obj.GetType());
            // A plain StringWriter reports UTF-16, which would appear in the XML declaration. This
            // writer reports UTF-8 without a BOM, though the returned value is still an ordinary
            // .NET string.
            using (var stringWriter = new ExtentedStringWriter(new StringBuilder(), null, new UTF8Encoding(false)))
            {
                serializer.Serialize(stringWriter, obj);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// 把对象序列化成Xml内容并加进类对象的附属类型处理，解决 IList<接口> 类型循环导出报错。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String Obj2XmlStr(Object obj, Type[] extraTypes)
        {
            // The extra types tell XmlSerializer which further types may appear in the object
            // graph. The cache key includes them, so each distinct array gets its own serializer.
            var serializer = SerializerCache.GetSerializer(obj.GetType(), extraTypes);
            using (var stringWriter = new StringWriter())
            {
                serializer.Serialize(stringWriter, obj);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// 把Xml内容反序列化成对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="xml">Xml内容</param>
        /// <returns>对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T XmlStr2Obj<T>(String xml)
        {
            // Deserialize returns object, so the result is cast to T. XML whose root does not
            // match T makes Deserialize throw InvalidOperationException.
            var serializer = SerializerCache.GetSerializer(typeof(T));
            using (var stringReader = new StringReader(xml))
            {
                // 加入 return (T) 传回T型态
                return (T)serializer.Deserialize(stringReader);
            }
        }

        /// <summary>
        /// 把Xml内容反序列化成对象
        /// </summary>
        /// <param name="t">对象类型</param>
        /// <param name="xml">Xml内容</param>
        /// <returns>对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Object XmlStr2Obj(Type t, String xml)
        {
            var serializer = SerializerCache.GetSerializer(t);
            using (var stringReader = new StringReader(xml))
            {
                return serializer.Deserialize(stringReader);
            }
        }

        /// <summary>
        /// Xml对象数据映射
        /// 尚未兼容Table，DataSet
        /// </summary>
        /// <returns>(的Xml字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XElement Obj2XElementDataContractSerializer(this object data)
        {
            // No known types are passed, so this shares the cached DataContractSerializer for the
            // runtime type.
            DataContractSerializer dcs = SerializerCache.GetDataContractSerializer(data.GetType());
            using (var stringWriter = new ExtentedStringWriter(new StringBuilder(), null, new UTF8Encoding(false)))
            {
                using (var reader = XmlWriter.Create(stringWriter, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    dcs.WriteObject(reader, data);
                    // Flush pushes buffered output into the StringWriter before its text is read,
                    // because the XmlWriter is still open at that point. The text is then parsed
                    // back into an XElement.
                    reader.Flush();
                    return XElement.Parse(stringWriter.ToString()).RemoveAllNamespaces();
                }
            }
        }
        /// <summary>
        /// 获取指定内容的Xml节点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XElement ParseNoCheckCharacters(String body, int maxBytesPerRead = 4096)
        {
            // CheckCharacters false turns off the reader's check that names and text use only
            // valid XML characters, so such content loads instead of throwing.
            using (var reader = XmlReader.Create(new StringReader(body), new XmlReaderSettings { CheckCharacters = false }))
            {
                return XElement.Load(reader);
            }
        }

        /// <summary>
        /// Xml对象数据映射
        /// </summary>
        /// <returns>(的Xml字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String Obj2XmlDataContractSerializer(Object data)
        {
            DataContractSerializer dcs = SerializerCache.GetDataContractSerializer(data.GetType());
            using (var stringWriter = new ExtentedStringWriter(new StringBuilder(), null, new UTF8Encoding(false)))
            {
                using (var reader = XmlWriter.Create(stringWriter, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    dcs.WriteObject(reader, data);
                    reader.Flush();
                    // Because the declaration is omitted, the output starts directly with the root
                    // element, which makes it easy to embed in other XML.
                    return stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// (Xml字符串转Xml对象 
        /// </summary>
        /// <param name="destType">对象类型</param>
        /// <param name="xmlData">Xml内容</param>
        /// <param name="knownTypes">已知类型</param>
        /// <returns>对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Object XmlStr2ObjDataContractSerializer(Type destType, String xmlData, IEnumerable<Type> knownTypes = null)
        {
            // When knownTypes is given, a new serializer is built on each call. Without it, the
            // cached one for destType is reused.
            DataContractSerializer dcs = SerializerCache.GetDataContractSerializer(destType, knownTypes);
            using (var stringReader = new StringReader(xmlData))
            {
                using (var reader = XmlReader.Create(stringReader))
                {
                    return dcs.ReadObject(reader);
                }
            }
        }

        #region 序列化成为UTF-8格式Xml字符串的简便方法

        /// <summary>
        /// Lets a StringWriter report an encoding chosen by the caller, since StringWriter.Encoding
        /// is read-only. XmlWriter and XmlSerializer read this property to choose the encoding
        /// named in the declaration.
        /// </summary>
        private sealed class ExtentedStringWriter : StringWriter
        {
            /// <summary>
            /// Stored as Object and cast back when read. A null value means there is no override.
            /// </summary>
            private readonly Object stringWriterEncoding;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ExtentedStringWriter(StringBuilder builder, IFormatProvider formatProvider, Encoding desiredEncoding)
                : base(builder, formatProvider)
            {
                // 由于 StringWriter 没有提供 set_Encoding，我们可以伪造一个
                this.stringWriterEncoding = desiredEncoding;
            }

            /// <summary>
            /// Falls back to the base UTF-16 encoding when the constructor was given null.
            /// </summary>
            public override Encoding Encoding
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return (Encoding)this.stringWriterEncoding ?? base.Encoding; }
            }
        }
        #endregion
    }
}
