using System.Collections.Generic;
using System.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

namespace Priravo.Controls.ServiceControls.ViewModel
{
    /// <summary>
    /// Grid row of the copy rules for received data: the message type and the subscriber
    /// who gets the copy are shown by name, the subscriber looked up in the offered list.
    /// </summary>
    [ModelDod("C_RecievedDataCopy")]
    public class RecievedDataCopyViewModel
    {
        public string id { get; private set; }
        public string cName { get; private set; }
        public string MessageTypeName { get; private set; }
        public string AbonentName { get; private set; }
        public bool lAct { get; private set; }
        public bool lOnlyOneSend { get; private set; }

        public RecievedDataCopyViewModel(C_RecievedDataCopy item, List<C_Abonent> abonents)
        {
            id = item.id;
            cName = item.cName;
            if (item.C_MessageType != null)
                MessageTypeName = item.C_MessageType.cName;
            var abonent = abonents.FirstOrDefault(a => a.id == item.cAbonent);
            AbonentName = abonent != null ? abonent.cName : item.cAbonent;
            lAct = item.lAct;
            lOnlyOneSend = item.lOnlyOneSend;
        }
    }
}
