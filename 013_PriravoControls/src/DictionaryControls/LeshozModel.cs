/*
 * Wraps a Leshoz as its ID plus a display label that is built once at construction and never
 * changes afterwards.
 */
using System;
using Data.Galretia.Model.Old;

namespace Priravo.Controls.DictionaryControls
{
    public class LeshozModel
    {
        private readonly string _displayName;

        public LeshozModel(Leshoz leshoz)
        {
            // The label is code, underscore, name, then the owner abbreviation in parentheses when
            // Prinad1 is set, e.g. code 12, name X, abbreviation AB gives "12_X (AB)", and without
            // Prinad1 it gives "12_X".
            _displayName = string.Format("{0}_{1}{2}", leshoz.cod_leshoz, leshoz.name_lesh,
                leshoz.Prinad1 != null
                    ? string.Format(" ({0})", leshoz.Prinad1.pri_sokr)
                    : string.Empty);

            LeshozId = leshoz.LeshozId;
        }

        public LeshozModel(Leshoz leshoz, int year)
        {
            // Same label with the year appended in brackets followed by "год", with no space
            // before the bracket, e.g. "12_X[3год]" for year 3 and no Prinad1.
            _displayName = string.Format("{0}_{1}{2}[{3}год]", leshoz.cod_leshoz, leshoz.name_lesh,
                leshoz.Prinad1 != null
                    ? string.Format(" ({0})", leshoz.Prinad1.pri_sokr)
                    : string.Empty, year);

            LeshozId = leshoz.LeshozId;
        }

        public Guid LeshozId { get; private set; }

        public string DisplayName
        {
            get { return _displayName; }
        }
    }
}
