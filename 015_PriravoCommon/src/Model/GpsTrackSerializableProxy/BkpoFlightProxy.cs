/*
 * Copies the values of a BKPOFlight into plain public properties for XML and JSON serialization.
 * The source object is kept in a property that both serializers skip.
 */
using Data.Galretia.Model.Old;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Priravo.Common.Model.GpsTrackSerializableProxy
{
    public class BkpoFlightProxy
    {
        [XmlIgnore, JsonIgnore]
        public BKPOFlight BkpoFlight { get; private set; }

        public string id { get; set; }

        public DateTime dDate { get; set; }

        public string cComment { get; set; }

        public int? nLength { get; set; }

        public int? ntime { get; set; }

        public bool lAct { get; set; }

        public string id_evbegin { get; set; }

        public string id_evend { get; set; }

        /// <summary>
        /// A null argument throws NullReferenceException when its id is read.
        /// </summary>
        public BkpoFlightProxy(BKPOFlight bkpoFlight)
        {
            this.BkpoFlight = bkpoFlight;
            this.id = bkpoFlight.id;
            // A missing source date becomes DateTime.MinValue, so after serialization an unset
            // date cannot be told apart from that value.
            this.dDate = bkpoFlight.dDate.GetValueOrDefault();
            this.cComment = bkpoFlight.cComment;
            this.nLength = bkpoFlight.nLength;
            this.ntime = bkpoFlight.nTime;
            this.lAct = bkpoFlight.lAct;
            this.id_evbegin = bkpoFlight.id_evbegin;
            this.id_evend = bkpoFlight.id_evend;
        }
    }
}
