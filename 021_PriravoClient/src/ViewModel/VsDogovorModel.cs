/*
 * Builds a display row for a VS record: board number, trimmed marka name, a contract summary and
 * the departmental flag. A null VS is rejected at construction.
 */
using System;
using Data.Galretia.Model.Old;

namespace Priravo.Client.ViewModel
{
    public class VsDogovorModel
    {
        public VS VS { get; private set; }
        public String BortNumber { get; set; }
        public String MarkaName { get; set; }
        public String DogovorName { get; set; }
        public Boolean Vedomst { get; set; }

        public VsDogovorModel(VS vs)
        {
            if (vs == null) { throw new ArgumentNullException("vs"); }

            VS = vs;
            BortNumber = vs.cNum;
            MarkaName = vs.Marka == null ? null : vs.Marka.Marka1.Trim();
            // Gives "№ {cNum} от {dDate}, {Podr}"; with no Podr the text ends after the comma.
            DogovorName = vs.Dogovor == null ? null : String.Format("№ {0} от {1}, {2}", vs.Dogovor.cNum.Trim(), vs.Dogovor.dDate, vs.Dogovor.Podr == null ? null : vs.Dogovor.Podr.cName.Trim());
            // A null lVed counts as false.
            Vedomst = VS.lVed ?? false;
        }
    }
}
