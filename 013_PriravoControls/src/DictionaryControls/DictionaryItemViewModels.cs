using System;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Read-only grid rows of the simple dictionaries (fire types, fire states and failure
    /// reasons, posts, work types, lease types), copied from their entities like FireFightingFormationViewModel.
    /// </summary>
    [ModelDod("Pvid")]
    public class FireTypeViewModel
    {
        public decimal id_pvid { get; private set; }
        public string pvid1 { get; private set; }
        public string name { get; private set; }
        public decimal? act { get; private set; }

        public FireTypeViewModel(Pvid pvid)
        {
            id_pvid = pvid.id_pvid;
            pvid1 = pvid.pvid1;
            name = pvid.name;
            act = pvid.act;
        }
    }

    [ModelDod("Pstate")]
    public class FireStateViewModel
    {
        public decimal kod { get; private set; }
        public string name { get; private set; }
        public string short_name { get; private set; }
        public string sokr3 { get; private set; }
        public decimal? act { get; private set; }

        public FireStateViewModel(Pstate pstate)
        {
            kod = pstate.kod;
            name = pstate.name;
            short_name = pstate.short_name;
            sokr3 = pstate.sokr3;
            act = pstate.act;
        }
    }

    [ModelDod("Dolg")]
    public class PostTypeViewModel
    {
        public int id { get; private set; }
        public string cName { get; private set; }
        public string id_katdolg { get; private set; }
        /// <summary>Category name, filled by the list from KatDolg after loading.</summary>
        public string KatDolgName { get; set; }
        public decimal? act { get; private set; }

        public PostTypeViewModel(Dolg dolg)
        {
            id = dolg.id;
            cName = dolg.cName;
            id_katdolg = dolg.id_katdolg;
            act = dolg.act;
        }
    }

    [ModelDod("Vrem")]
    public class WorkTypeViewModel
    {
        public string Id_vrem { get; private set; }
        public string vrem1 { get; private set; }
        public decimal? q { get; private set; }
        public decimal? act { get; private set; }

        public WorkTypeViewModel(Vrem vrem)
        {
            Id_vrem = vrem.Id_vrem;
            vrem1 = vrem.vrem1;
            q = vrem.q;
            act = vrem.act;
        }
    }

    [ModelDod("LeaseType")]
    public class LeaseTypeViewModel
    {
        public Guid LeaseTypeId { get; private set; }
        public string Name { get; private set; }
        public bool IsActive { get; private set; }

        public LeaseTypeViewModel(LeaseType leaseType)
        {
            LeaseTypeId = leaseType.LeaseTypeId;
            Name = leaseType.Name;
            IsActive = leaseType.IsActive;
        }
    }
}
