/*
 * Wraps a Leaseholder entity so that most properties pass straight through to it, and adds
 * read-only text properties built from its LeaseholderLeshoz link collection. Each setter forwards
 * a value to the wrapped entity only when it differs from what the entity already holds, so
 * assigning the current value leaves the entity untouched. The wrapped object comes from the
 * constructor and can be replaced through the Leaseholder property. Every other property reads
 * through it, so it must be non-null before any of them is used.
 */
namespace Priravo.Controls.Model
{
    using System;
    using System.Linq;

    using Data.Galretia.Model.Old;

    using Torsalin.Common.Attributes;

    /// <summary>
    /// The leaseholder decorator.
    /// </summary>
    [ModelDod("Список арендаторов")]
    public class LeaseholderDecorator
    {
        #region Свойства

        /// <summary>
        /// Gets or sets the leaseholder id.
        /// </summary>
        public Guid LeaseholderId
        {
            get
            {
                // Reads straight from the wrapped entity, so a change made on the entity elsewhere
                // shows up here at once.
                return this.Leaseholder.LeaseholderId;
            }

            set
            {
                // Writes only when the value differs under the != comparison. The same guard
                // repeats in every setter of this class.
                if (value != this.Leaseholder.LeaseholderId)
                {
                    this.Leaseholder.LeaseholderId = value;
                }
            }
        }

        /// <summary>
        /// Gets the teritory name.
        /// </summary>
        public string TerName
        {
            get
            {
                string result = "";
                // Only the first link is consulted. If its Leshoz or that Leshoz's Ter is null,
                // the result stays empty, even when later links carry a territory.
                if (this.LeaseholderLeshoz.Any())
                {
                    Leshoz lesh = this.LeaseholderLeshoz.First().Leshoz;
                    if (lesh != null && lesh.Ter != null)
                    {
                        result = lesh.Ter.name_ter;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the change tracker.
        /// </summary>
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The wrapped entity's change tracker is returned as is.
                return this.Leaseholder.ChangeTracker;
            }

            set
            {
                if (value != this.Leaseholder.ChangeTracker)
                {
                    this.Leaseholder.ChangeTracker = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the leaseholder leshoz.
        /// </summary>
        public TrackableCollection<LeaseholderLeshoz> LeaseholderLeshoz
        {
            get
            {
                // The getter hands out the entity's own collection, so callers that add or remove
                // links change the wrapped entity directly.
                return this.Leaseholder.LeaseholderLeshoz;
            }

            set
            {
                if (value != this.Leaseholder.LeaseholderLeshoz)
                {
                    this.Leaseholder.LeaseholderLeshoz = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the leaseholder lease type.
        /// </summary>
        public TrackableCollection<LeaseholderLeaseType> LeaseholderLeaseType
        {
            get
            {
                // Like LeaseholderLeshoz, this exposes the entity's own collection rather than a
                // separate list.
                return this.Leaseholder.LeaseholderLeaseType;
            }

            set
            {
                if (value != this.Leaseholder.LeaseholderLeaseType)
                {
                    this.Leaseholder.LeaseholderLeaseType = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the date modify.
        /// </summary>
        public DateTime DateModify
        {
            get
            {
                return this.Leaseholder.DateModify;
            }

            set
            {
                if (value != this.Leaseholder.DateModify)
                {
                    this.Leaseholder.DateModify = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        public short Year
        {
            get
            {
                return this.Leaseholder.Year;
            }
            set
            {
                if (value != this.Leaseholder.Year)
                {
                    this.Leaseholder.Year = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.Leaseholder.Name;
            }
            set
            {
                if (value != this.Leaseholder.Name)
                {
                    this.Leaseholder.Name = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ter id.
        /// </summary>
        public Guid TerId
        {
            get
            {
                return this.Leaseholder.TerId;
            }
            set
            {
                if (value != this.Leaseholder.TerId)
                {
                    this.Leaseholder.TerId = value;
                }
            }
        }

        /// <summary>
        /// Gets the leshoz names.
        /// </summary>
        public string LeshozNames
        {
            get
            {
                string result = "";
                // A link with a null Leshoz makes every non-empty branch below fail, so the result
                // stays empty in that case. A null collection also yields the empty string.
                if (LeaseholderLeshoz != null)
                {
                    if (LeaseholderLeshoz.Count == 0)
                    {
                        result = "";
                    }
                    else if (LeaseholderLeshoz.Count == 1 && !LeaseholderLeshoz.Any(item => item.Leshoz == null))
                    {
                        // Exactly one link with a Leshoz gives just its name.
                        result = LeaseholderLeshoz.First().Leshoz.name_lesh;
                    }
                    else if (LeaseholderLeshoz.Count == 2 && !LeaseholderLeshoz.Any(item => item.Leshoz == null))
                    {
                        // Exactly two links give both names joined by a comma, e.g. "A, B".
                        result = LeaseholderLeshoz[0].Leshoz.name_lesh + ", " + LeaseholderLeshoz[1].Leshoz.name_lesh;
                    }
                    else if (!LeaseholderLeshoz.Any(item => item.Leshoz == null))
                    {
                        // Reached for three or more links. Only the first two names are shown,
                        // followed by an ellipsis: links named A, B and C give "A, B,...".
                        result = LeaseholderLeshoz[0].Leshoz.name_lesh + ", " + LeaseholderLeshoz[1].Leshoz.name_lesh + ",...";
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the lesvo names.
        /// </summary>
        public string LesvoNames
        {
            get
            {
                string result = "";
                // Links are first filtered to those whose Leshoz1 is set. Unlike LeshozNames, a
                // link with a null Leshoz1 is skipped instead of blanking the whole result: links
                // with Leshoz1 null, X and Y give "X, Y". The query is deferred, so each Count and
                // ElementAt call below enumerates the collection again.
                var lQ = this.LeaseholderLeshoz.Where(w => w.Leshoz1 != null);
                if (LeaseholderLeshoz != null)
                {
                    if (lQ.Count() == 0)
                    {
                        result = "";
                    }
                    else if (lQ.Count() == 1)
                    {
                        // A single matching link gives its Leshoz1 name alone.
                        result = lQ.First().Leshoz1.name_lesh;
                    }
                    else if (lQ.Count() == 2)
                    {
                        result = lQ.ElementAt(0).Leshoz1.name_lesh
                                 + ", "
                                 + lQ.ElementAt(1).Leshoz1.name_lesh;
                    }
                    else if (lQ.Count() > 2)
                    {
                        // More than two matches give the first two names followed by ",...", so X,
                        // Y and Z yield "X, Y,...".
                        result = lQ.ElementAt(0).Leshoz1.name_lesh
                                 + ", "
                                 + lQ.ElementAt(1).Leshoz1.name_lesh
                                 + ",...";
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the leaseholder.
        /// </summary>
        public Leaseholder Leaseholder { get; set; }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaseholderDecorator"/> class.
        /// </summary>
        /// <param name="leaseholder">
        /// The leaseholder.
        /// </param>
        public LeaseholderDecorator(Leaseholder leaseholder)
        {
            // The argument is stored without a null check. With a null leaseholder, reading any
            // property other than Leaseholder throws.
            this.Leaseholder = leaseholder;
        }

        #endregion
    }
}
