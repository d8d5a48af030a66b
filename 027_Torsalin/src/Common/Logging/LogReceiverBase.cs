using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Torsalin.Common.Logging
{
    /// <summary>
    /// Base of the receivers the logging XML names by type: the parser clones one and gives it the
    /// properties of its logging-receiver element.
    /// </summary>
    public abstract class LogReceiverBase : ICloneable
    {
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Each property is kept in the receiver's Parameters and, where the receiver has a
        /// settable property of that name (letter case and dashes aside, e.g. "journal-prefix" for
        /// JournalPrefix), set on it too.
        /// </summary>
        public virtual LogReceiverBase Init(Hashtable properties)
        {
            ILogReceiver receiver = this as ILogReceiver;
            if (properties != null)
            {
                foreach (DictionaryEntry property in properties)
                {
                    if (receiver != null && receiver.Parameters != null)
                        receiver.Parameters[(string)property.Key] = (string)property.Value;
                    LogPropertySetter.Set(this, (string)property.Key, (string)property.Value);
                }
            }
            return this;
        }
    }

    /// <summary>
    /// Base of the readers the logging XML names by type.
    /// </summary>
    public abstract class LogReaderBase
    {
        private List<LogReceiverRefInfo> receivers = new List<LogReceiverRefInfo>();

        /// <summary>
        /// The receivers the reader reads, as its logging-reader element names them.
        /// </summary>
        public IList<LogReceiverRefInfo> Receivers
        {
            get { return receivers; }
        }

        public virtual LogReaderBase Init(Hashtable properties)
        {
            if (properties != null)
            {
                foreach (DictionaryEntry property in properties)
                    LogPropertySetter.Set(this, (string)property.Key, (string)property.Value);
            }
            return this;
        }

        public virtual void AddReciever(IEnumerable<LogReceiverRefInfo> receiverRefs)
        {
            receivers.AddRange(receiverRefs);
        }
    }

    internal static class LogPropertySetter
    {
        internal static void Set(object target, string name, string value)
        {
            PropertyInfo property = target.GetType().GetProperty(name.Replace("-", String.Empty),
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite || property.GetSetMethod() == null)
                return;
            if (property.PropertyType == typeof(LoggingLevel))
                property.SetValue(target, LoggerStringConverter.ToLog(value), null);
            else
                property.SetValue(target, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value), null);
        }
    }
}
