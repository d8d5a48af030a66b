using System;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

namespace Priravo.Client.ViewModel
{
    /// <summary>
    /// ViewModel для LeshozPart (урочище): the part with its lesvo (LeshozPart.Leshoz) and the
    /// leshoz ("00" lesvo record) the list finds for it.
    /// </summary>
    [ModelDod("LeshozPart")]
    public class LeshozPartModel
    {
        public readonly LeshozPart LeshozPart;

        public Guid LeshozPartId { get { return LeshozPart.LeshozPartId; } }
        public string Name { get { return LeshozPart.Name; } }
        public short Year { get { return LeshozPart.Year; } }

        /// <summary>Лесничество урочища (the record LesvoId points at).</summary>
        public Leshoz Lesvo { get { return LeshozPart.Leshoz; } }
        public string LesvoName { get { return Lesvo == null ? null : Lesvo.name_lesh; } }

        /// <summary>Лесхоз: set by the list.</summary>
        public Leshoz Leshoz { get; set; }
        public string LeshozName { get; set; }
        public Guid LeshozId { get; set; }

        public LeshozPartModel(LeshozPart leshozPart)
        {
            LeshozPart = leshozPart;
        }
    }
}
