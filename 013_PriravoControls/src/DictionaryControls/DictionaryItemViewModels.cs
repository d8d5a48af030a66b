using System;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

namespace Priravo.Controls.DictionaryControls
{
    /// <summary>
    /// Read-only grid rows of the simple dictionaries (fire types, fire states and failure
    /// reasons, posts, work types, lease types and the other plain classifiers), copied from their entities like FireFightingFormationViewModel.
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

    [ModelDod("Pokrov")]
    public class GroundCoverViewModel
    {
        public decimal pok_kod { get; private set; }
        public string pok_name { get; private set; }
        public string pok_sokr { get; private set; }
        public decimal? act { get; private set; }

        public GroundCoverViewModel(Pokrov pokrov)
        {
            pok_kod = pokrov.pok_kod;
            pok_name = pokrov.pok_name;
            pok_sokr = pokrov.pok_sokr;
            act = pokrov.act;
        }
    }

    [ModelDod("Prich")]
    public class FireReasonViewModel
    {
        public decimal pr_kod { get; private set; }
        public string pr_name { get; private set; }
        public string pr_sokr { get; private set; }
        public decimal? act { get; private set; }

        public FireReasonViewModel(Prich prich)
        {
            pr_kod = prich.pr_kod;
            pr_name = prich.pr_name;
            pr_sokr = prich.pr_sokr;
            act = prich.act;
        }
    }

    [ModelDod("Spob")]
    public class DetectionMethodViewModel
    {
        public decimal spo_kod { get; private set; }
        public string spo_name { get; private set; }
        public string spo_sokr { get; private set; }
        public decimal? act { get; private set; }

        public DetectionMethodViewModel(Spob spob)
        {
            spo_kod = spob.spo_kod;
            spo_name = spob.spo_name;
            spo_sokr = spob.spo_sokr;
            act = spob.act;
        }
    }

    [ModelDod("Nevisad")]
    public class NotLandingReasonViewModel
    {
        public decimal kod { get; private set; }
        public string name { get; private set; }
        public string short_name { get; private set; }
        public decimal? act { get; private set; }

        public NotLandingReasonViewModel(Nevisad nevisad)
        {
            kod = nevisad.kod;
            name = nevisad.name;
            short_name = nevisad.short_name;
            act = nevisad.act;
        }
    }

    [ModelDod("Zem")]
    public class LandCategoryViewModel
    {
        public decimal zem_kod { get; private set; }
        public string zem_name { get; private set; }
        public string zem_sokr { get; private set; }
        public decimal? act { get; private set; }

        public LandCategoryViewModel(Zem zem)
        {
            zem_kod = zem.zem_kod;
            zem_name = zem.zem_name;
            zem_sokr = zem.zem_sokr;
            act = zem.act;
        }
    }

    [ModelDod("Les")]
    public class ForestCategoryViewModel
    {
        public decimal les_kod { get; private set; }
        public string les_name { get; private set; }
        public string les_sokr { get; private set; }
        public decimal? act { get; private set; }

        public ForestCategoryViewModel(Les les)
        {
            les_kod = les.les_kod;
            les_name = les.les_name;
            les_sokr = les.les_sokr;
            act = les.act;
        }
    }

    [ModelDod("Plhar")]
    public class ForestCharacterViewModel
    {
        public decimal kod { get; private set; }
        public string name { get; private set; }
        public string short_name { get; private set; }
        public string short5 { get; private set; }
        public decimal? act { get; private set; }

        public ForestCharacterViewModel(Plhar plhar)
        {
            kod = plhar.kod;
            name = plhar.name;
            short_name = plhar.short_name;
            short5 = plhar.short5;
            act = plhar.act;
        }
    }

    [ModelDod("Prinad")]
    public class ForestFundHolderViewModel
    {
        public decimal pri_kpri { get; private set; }
        public string pri_name { get; private set; }
        public string pri_sokr { get; private set; }
        public string pri_namepp { get; private set; }
        public decimal? act { get; private set; }
        public string pri_sokr7 { get; private set; }
        public string name_god { get; private set; }

        public ForestFundHolderViewModel(Prinad prinad)
        {
            pri_kpri = prinad.pri_kpri;
            pri_name = prinad.pri_name;
            pri_sokr = prinad.pri_sokr;
            pri_namepp = prinad.pri_namepp;
            act = prinad.act;
            pri_sokr7 = prinad.pri_sokr7;
            name_god = prinad.name_god;
        }
    }

    [ModelDod("Poroda")]
    public class DominantBreedViewModel
    {
        public decimal por_kod { get; private set; }
        public string por_name { get; private set; }
        public string por_sokr { get; private set; }
        public decimal? act { get; private set; }

        public DominantBreedViewModel(Poroda poroda)
        {
            por_kod = poroda.por_kod;
            por_name = poroda.por_name;
            por_sokr = poroda.por_sokr;
            act = poroda.act;
        }
    }

    [ModelDod("Sr")]
    public class FireFightingInstrumentViewModel
    {
        public decimal sr_kod { get; private set; }
        public string sr_name { get; private set; }
        public string sr_sokr { get; private set; }
        public decimal? act { get; private set; }
        public Guid? FireFightingResourceId { get; private set; }

        public FireFightingInstrumentViewModel(Sr sr)
        {
            sr_kod = sr.sr_kod;
            sr_name = sr.sr_name;
            sr_sokr = sr.sr_sokr;
            act = sr.act;
            FireFightingResourceId = sr.FireFightingResourceId;
        }
    }
}
