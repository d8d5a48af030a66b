/*
 * Wraps one Dinamika record and exposes its columns as read-only properties for display, mostly
 * passing each value straight through. A few properties turn lookup references into text: they
 * prefer a cm_*5 reference over the matching cm_* one, and give an empty string when the reference
 * is null. Others build summary strings from count fields. The ModelDod attributes label the class
 * and tie each text property, through nameof, to the id property it describes. Every getter reads
 * the wrapped record when it is called, so the view model keeps no state of its own beyond the
 * reference given to the constructor.
 */
using System;
using Data.Galretia.Model.Old;
using Torsalin.Common.Attributes;

namespace Priravo.Common.ViewModel
{
    [ModelDod("Dinamika", null)]
    public class DinamikaViewModel
    {
        /// <summary>
        /// The record every getter reads from, set only by the constructor. Nothing checks it for
        /// null, so with a null record every getter except KchsLeaveDayTicks throws
        /// NullReferenceException.
        /// </summary>
        public readonly Dinamika Dinamika;

        /// <summary>
        /// The empty private setters here and below store nothing, so the value shown is always the
        /// one currently on Dinamika.
        /// </summary>
        public string id
        {
            get
            {
                return this.Dinamika.id;
            }
            private set
            {
            }
        }

        public string id_fires
        {
            get
            {
                return this.Dinamika.id_fires;
            }
            private set
            {
            }
        }

        public DateTime tDateTime
        {
            get
            {
                return this.Dinamika.tDateTime;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Дата и время записи динамики
        /// </summary>
        public DateTime? DDateTime
        {
            // Returns the same value as tDateTime, lifted to a nullable type. Because tDateTime
            // returns it as a non-nullable DateTime, this property never yields null.
            get
            {
                return this.Dinamika.tDateTime;
            }
        }

        /// <summary>
        /// Площадь активного горения; 0 - огонь остановлен (локализован)
        /// </summary>
        public decimal? NFire
        {
            get
            {
                // A null area passes through as null and stays distinct from 0.
                return this.Dinamika.ActiveBurningArea;
            }
        }

        /// <summary>
        /// Ticks of the day the emergency commission (КЧС) crew left for the fire; zero or below
        /// means no departure is recorded, and this model's Dinamika holds no such column, so none
        /// is ever recorded.
        /// </summary>
        public long KchsLeaveDayTicks
        {
            get
            {
                return 0;
            }
        }

        public string cKvartal
        {
            get
            {
                return this.Dinamika.cKvartal;
            }
            private set
            {
            }
        }

        public decimal? id_pvid
        {
            get
            {
                return this.Dinamika.id_pvid;
            }
            private set
            {
            }
        }

        /// <summary>
        /// The second ModelDod argument names id_pvid, marking this text as the readable form of
        /// that id.
        /// </summary>
        [ModelDod(null, nameof(id_pvid))]
        public string Pvid
        {
            get
            {
                {
                    // The cm_pvid5 reference wins when present. Otherwise cm_pvid is used, and an
                    // empty string is returned when both are null, so callers never get null here.
                    if (this.Dinamika.cm_pvid5 != null)
                        return this.Dinamika.cm_pvid5.ToString();
                    return this.Dinamika.cm_pvid?.ToString() ?? string.Empty;
                }
            }
            private set
            {
            }
        }

        [ModelDod(null, nameof(id_pvid))]
        public string PvidShort
        {
            get
            {
                // Reads only cm_pvid, not cm_pvid5. A record that has only cm_pvid5 set therefore
                // shows non-empty Pvid text but an empty PvidShort.
                if (this.Dinamika.cm_pvid == null)
                    return string.Empty;
                return this.Dinamika.cm_pvid.Name;
            }
            private set
            {
            }
        }

        public decimal? id_nevisad
        {
            get
            {
                return this.Dinamika.id_nevisad;
            }
            private set
            {
            }
        }

        [ModelDod(null, nameof(id_nevisad))]
        public string Nevisad
        {
            get
            {
                {
                    // Follows the same order as Pvid: cm_nevisad5 first, then cm_nevisad, then an
                    // empty string.
                    if (this.Dinamika.cm_nevisad5 != null)
                        return this.Dinamika.cm_nevisad5.ToString();
                    return this.Dinamika.cm_nevisad?.ToString() ?? string.Empty;
                }
            }
            private set
            {
            }
        }

        public decimal? id_plhar
        {
            get
            {
                return this.Dinamika.id_plhar;
            }
            private set
            {
            }
        }

        [ModelDod(null, nameof(id_plhar))]
        public string Plhar
        {
            get
            {
                {
                    // Follows the same order as Pvid: cm_plhar5 first, then cm_plhar, then an
                    // empty string.
                    if (this.Dinamika.cm_plhar5 != null)
                        return this.Dinamika.cm_plhar5.ToString();
                    return this.Dinamika.cm_plhar?.ToString() ?? string.Empty;
                }
            }
            private set
            {
            }
        }

        [ModelDod(null, nameof(id_plhar))]
        public string PlharShort
        {
            get
            {
                // Reads only cm_plhar, so it can be empty while Plhar is not.
                if (this.Dinamika.cm_plhar == null)
                    return string.Empty;
                return this.Dinamika.cm_plhar.Name;
            }
            private set
            {
            }
        }

        /// <summary>
        /// The area columns from here on are plain pass-through values, and null stays null.
        /// </summary>
        public decimal? nPles
        {
            get
            {
                return this.Dinamika.nPles;
            }
            private set
            {
            }
        }

        public decimal? nPneles
        {
            get
            {
                return this.Dinamika.nPneles;
            }
            private set
            {
            }
        }

        public decimal? nPverh
        {
            get
            {
                return this.Dinamika.nPverh;
            }
            private set
            {
            }
        }

        public decimal? nPpodz
        {
            get
            {
                return this.Dinamika.nPpodz;
            }
            private set
            {
            }
        }

        public decimal? nPr
        {
            get
            {
                return this.Dinamika.nPr;
            }
            private set
            {
            }
        }

        public decimal? nSp
        {
            get
            {
                return this.Dinamika.nSp;
            }
            private set
            {
            }
        }

        public decimal? nDost
        {
            get
            {
                return this.Dinamika.nDost;
            }
            private set
            {
            }
        }

        public decimal? kod
        {
            get
            {
                return this.Dinamika.kod;
            }
            private set
            {
            }
        }

        [ModelDod(null, nameof(kod))]
        public string Sost
        {
            get
            {
                {
                    // Gives the long text of the state lookup named by kod, or an empty string
                    // when no state is linked.
                    if (this.Dinamika.cm_sost == null)
                        return string.Empty;
                    return this.Dinamika.cm_sost.cOpiWork;
                }
            }
            private set
            {
            }
        }

        /// <summary>
        /// Unlike the other text properties, this one has a public setter, but the setter stores
        /// nothing. The value always comes from cm_sost.cVydOtch.
        /// </summary>
        [ModelDod("Сокращ. состояние пожара")]
        public string SostShort
        {
            get
            {
                if (this.Dinamika.cm_sost == null)
                    return string.Empty;
                return this.Dinamika.cm_sost.cVydOtch;
            }
            set
            {
            }
        }

        public decimal? nDostAvia
        {
            get
            {
                return this.Dinamika.nDostAvia;
            }
            private set
            {
            }
        }

        public decimal? nPneles2008
        {
            get
            {
                return this.Dinamika.nPneles2008;
            }
            private set
            {
            }
        }

        /// <summary>
        /// The _ar columns are read from separate fields of Dinamika, not worked out from the
        /// matching columns without that ending.
        /// </summary>
        public decimal? nPles_ar
        {
            get
            {
                return this.Dinamika.nPles_ar;
            }
            private set
            {
            }
        }

        public decimal? nPverh_ar
        {
            get
            {
                return this.Dinamika.nPverh_ar;
            }
            private set
            {
            }
        }

        public decimal? nPpodz_ar
        {
            get
            {
                return this.Dinamika.nPpodz_ar;
            }
            private set
            {
            }
        }

        public decimal? nPneles_ar
        {
            get
            {
                return this.Dinamika.nPneles_ar;
            }
            private set
            {
            }
        }

        public decimal? nPneles2008_ar
        {
            get
            {
                return this.Dinamika.nPneles2008_ar;
            }
            private set
            {
            }
        }

        public string cVydel
        {
            get
            {
                return this.Dinamika.cVydel;
            }
            private set
            {
            }
        }

        public decimal? FireBorderLength
        {
            get
            {
                return this.Dinamika.nFireBorderLength;
            }
            private set
            {
            }
        }

        public decimal? PlpokZas
        {
            get
            {
                return this.Dinamika.PlpokZas;
            }
            private set
            {
            }
        }

        public decimal? PlpokExpl
        {
            get
            {
                return this.Dinamika.PlpokExpl;
            }
            private set
            {
            }
        }

        public decimal? PlpokRez
        {
            get
            {
                return this.Dinamika.PlpokRez;
            }
            private set
            {
            }
        }

        public string FireManager
        {
            get
            {
                return this.Dinamika.FireManager;
            }
            private set
            {
            }
        }

        public bool DangerNP
        {
            get
            {
                // Comparing with true turns a missing value and false into false, so the flag is
                // always a plain bool.
                return this.Dinamika.DangerNP == true;
            }
            private set
            {
            }
        }

        public string Description
        {
            get
            {
                return this.Dinamika.Description;
            }
            private set
            {
            }
        }

        public string IntensityId
        {
            get
            {
                return this.Dinamika.IntensityId;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Gives the Name of the intensity lookup tied to IntensityId, or an empty string when that
        /// lookup is null.
        /// </summary>
        [ModelDod(null, nameof(IntensityId))]
        public string Intensity
        {
            get
            {
                {
                    if (this.Dinamika.cm_intense == null)
                        return string.Empty;
                    return this.Dinamika.cm_intense.Name;
                }
            }
            private set
            {
            }
        }

        [ModelDod("Типы комманд, участвующие в тушении пожара")]
        public string People
        {
            get
            {
                {
                    // The string is built unless all five tested counts are 0. Note that the test
                    // reads nPles_Mod, while the first value printed is sYaPloPers_Mod. For
                    // example, with sYaPloPers_Mod 3, cm_pd_Mod 2 and the rest 0, the result is
                    // "3:2 ГПС:0 СПАСец.:0 Заводск. проф.охр.:0".
                    if (!(this.Dinamika.nPles_Mod == 0
                        && this.Dinamika.cm_pd_Mod == 0
                        && this.Dinamika.cm_lpr_Mod == 0
                        && this.Dinamika.cm_spavp_Mod == 0
                        && this.Dinamika.cm_ZOCh_Mod == 0))
                        return this.Dinamika.sYaPloPers_Mod + ":" + this.Dinamika.cm_pd_Mod + " ГПС:" + this.Dinamika.cm_lpr_Mod + " СПАСец.:" + this.Dinamika.cm_spavp_Mod + " Заводск. проф.охр.:" + this.Dinamika.cm_ZOCh_Mod;
                    return string.Empty;
                }
            }
            private set
            {
            }
        }

        [ModelDod("Типы техники, участвующие в тушении пожара")]
        public string Technic
        {
            get
            {
                {
                    // The string is built unless all five tested counts are 0. The test reads
                    // nPneles_Mod, while the first value printed is sYaPloMehan_Mod. For example,
                    // with sYaPloMehan_Mod 1, cm_pcht 4 and the rest 0, the result is "1:4 Мех
                    // ПСЧ:0 Техника спасат.частей:0 Техника добровол.формирований::0".
                    if (!(this.Dinamika.nPneles_Mod == 0
                        && this.Dinamika.cm_pcht == 0
                        && this.Dinamika.cm_ptsvch == 0
                        && this.Dinamika.cm_pl == 0
                        && this.Dinamika.cm_mplch == 0))
                        return this.Dinamika.sYaPloMehan_Mod + ":" + this.Dinamika.cm_pcht + " Мех ПСЧ:" + this.Dinamika.cm_ptsvch + " Техника спасат.частей:" + this.Dinamika.cm_pl + " Техника добровол.формирований::" + this.Dinamika.cm_mplch;
                    return string.Empty;
                }
            }
            private set
            {
            }
        }

        [ModelDod("Типы воздушных судов, участвующие в тушении пожара")]
        public string VS
        {
            get
            {
                {
                    // The checks run in order, and the first match decides. A nonzero
                    // nPneles_AeroMod or cm_ss gives an empty string before cm_vsja is looked at.
                    // For example, AeroMod 0, cm_ss 0 and cm_vsja 4 give "1", while all three at 0
                    // give "2".
                    if (this.Dinamika.nPneles_AeroMod != 0M)
                        return string.Empty;
                    if (this.Dinamika.cm_ss != 0)
                        return string.Empty;
                    if (this.Dinamika.cm_vsja != 0)
                        return "1";
                    return "2";
                }
            }
            private set
            {
            }
        }

        /// <summary>
        /// Keeps the reference as given, without copying or validating it. Later changes made to
        /// din show up in every getter.
        /// </summary>
        public DinamikaViewModel(Dinamika din, bool isSpecialCase = false)
        {
            this.Dinamika = din;
        }
    }
}
