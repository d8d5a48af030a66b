using System;

namespace Priravo.Common.Linking.Model
{
    /// <summary>
    /// Состояние абонента на канале от источника
    /// </summary>
    public class AbonentStateRecord
    {
        public int AbonentNumber { get; set; }
        public int ChanneId { get; set; }
        public int? Source { get; set; }
        /// <summary>
        /// true - абонент в сети
        /// </summary>
        public bool State { get; set; }
        public DateTime Changed { get; set; }
    }

    public class AbonentStateRecordEventArgs : EventArgs
    {
        public AbonentStateRecord State { get; set; }
    }
}
