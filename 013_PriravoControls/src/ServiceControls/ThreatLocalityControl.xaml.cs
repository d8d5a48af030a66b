/*
 * Builds two tree views of settlements threatened by forest fires from one
 * DifficultFireDangerSituation obtained through RC. The first view goes territory, then
 * settlement, then the fires threatening it; the second goes territory, then fire, then the
 * settlements it threatens. Both are derived from the same flattened settlement list, so they
 * always show the same data. Initialize triggers the rebuild, and a hyperlink click opens a fire
 * card editor. Exceptions in either path are logged, not rethrown.
 */
using Data.Galretia.Model.Old;

using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.ReferenceCollector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Priravo.Controls.ServiceControls
{
	/// <summary>
	/// Логика взаимодействия для ThreatLocalityControl.xaml
	/// </summary>
	public partial class ThreatLocalityControl : Part
	{
        /// <summary>
        /// Top node of the settlement-oriented tree: a territory and its threatened settlements.
        /// </summary>
        internal class TerritoryThreatInfo
        {
            public string TerritoryName { get; set; }
            public IList<DistrictThreatInfo> DistrictInfo { get; set; }
        }

        /// <summary>
        /// Top node of the fire-oriented tree: a territory and the fires threatening settlements in
        /// it.
        /// </summary>
        internal class TerritoryThreatInfoByFire
        {
            public string TerritoryName { get; set; }
            public IList<ThreatFireInfo> Fires { get; set; }
        }

        /// <summary>
        /// One threatened settlement with the display-ready fire rows that threaten it.
        /// </summary>
        internal class DistrictThreatInfo
        {
            public string DistrictName { get; set; }
            public string TerritoryName { get; set; }
            public IList<ThreatInfo> ThreatInfoList { get; set; }
        }

        internal class DistrictThreatInfoByFire
        {
            public string DistrictName { get; set; }
            public string TerritoryName { get; set; }
            public IList<ThreatFireInfo> ThreatInfoList { get; set; }
        }

        /// <summary>
        /// One fire as seen from a settlement; every property is preformatted display text, not raw
        /// data.
        /// </summary>
        internal class ThreatInfo
        {
            public string Id { get; set; }
            public string Info { get; set; }
            public string Number { get; set; }
            /// <summary>
            /// Holds the number together with its source label, for example " 3 км (по координатам)
            /// ".
            /// </summary>
            public string Distance { get; set; }
        }

        internal class ThreatFireInfo
        {
            public string Id { get; set; }
            public string FireInfo { get; set; }
            public string Number { get; set; }
            /// <summary>
            /// Each DistrictName here already has that settlement's distance text appended.
            /// </summary>
            public IList<DistrictThreatInfoByFire> Districts { get; set; }
        }

	    public ThreatLocalityControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Passes the part definition to the Part base before loading the XAML.
		/// </summary>
		public ThreatLocalityControl(PartDefinition partDefinition) : base(partDefinition)
		{
			this.InitializeComponent();
		}

        /// <summary>
        /// Обновление формы
        /// </summary>
        public void RefreshDifficultFireDangerSituationForm()
        {
            try
            {
                // When no situation is registered, nothing is rebound and both trees keep whatever
                // they showed before.
                var situation = RC.Get<DifficultFireDangerSituation>();
                if (situation != null)
                {
                    // Collects fires from every situation item into one list; duplicates are
                    // removed by the fire type's own equality.
                    var fireList = situation.DifficultFireDangerSituationItemList.SelectMany(s => s.FireInfoList).Distinct().ToList();
                    // Produces one row per (situation item, threatened settlement). For each row,
                    // it keeps the fires whose GUID appears as Item1 in that settlement's
                    // FireThreatList. Item2 is read as the coordinate distance and Item3 as the
                    // distance from the fire card. A nonzero Item2 wins; otherwise Item3 is shown,
                    // so Item2 = 0 and Item3 = 5 yields " 5 км (из карточки пожара) ". A prefix "г
                    // " with name "Лесное" becomes "г. Лесное".
                    var districtThreatList = situation.DifficultFireDangerSituationItemList.SelectMany(
                        d => d.ThreatLocality.ThreathenPopulatedLocalityItemList,
                        (d, threat) => new { difSituationItem = d, threat })
                        .Select(a => new
                        {
                            a.difSituationItem,
                            a.threat,
                            fInfo =
                                fireList.Where(f => a.threat.FireThreatList.Any(t => t.Item1 == f.GUID)).Select(n
                                    => new
                                    {
                                        n.GUID,
                                        n.ForestryName,
                                        n.PrinadName,
                                        n.Number,
                                        n.Id,
                                        distance = (a.threat.FireThreatList.FirstOrDefault(t => t.Item1 == n.GUID) ==
                                                    null)
                                            ? 0
                                            : a.threat.FireThreatList.FirstOrDefault(t => t.Item1 == n.GUID).Item2,
                                        userDistance = (a.threat.FireThreatList.FirstOrDefault(t => t.Item1 == n.GUID) ==
                                                    null)
                                            ? 0
                                            : a.threat.FireThreatList.FirstOrDefault(t => t.Item1 == n.GUID).Item3
                                    }).ToList()
                        })
                        .Select(a => new DistrictThreatInfo
                        {
                            TerritoryName = a.difSituationItem.TerName,
                            DistrictName = !string.IsNullOrEmpty(a.threat.Prefix) ? string.Format("{0}. {1}", a.threat.Prefix.TrimEnd(), a.threat.Name) : a.threat.Name,
                            ThreatInfoList = a.fInfo.Select(q => new ThreatInfo
                            {
                                Id = q.Id,
                                Distance =
                                    ((q.distance != 0)
                                        ? string.Format(" {0} км (по координатам) ", q.distance)
                                        : string.Format(" {0} км (из карточки пожара) ", q.userDistance)),
                                Number = string.Format("№ {0}", q.Number),
                                Info = string.Format("{0}, {1} лес-во, ", q.PrinadName, q.ForestryName),
                                 
                            }).ToList()
                        }).ToList();
                    // Deferred query: grouping by territory name runs when the tree view
                    // enumerates it, over the already materialised settlement list.
                    var threatTree = districtThreatList
                        .GroupBy(x => x.TerritoryName)
                        .Select(x => new TerritoryThreatInfo
                        {
                            TerritoryName = x.Key,
                            DistrictInfo = x.ToList()
                        });

                    tvThreatLocality.ItemsSource = threatTree;


                    // Flattens to one row per (territory, settlement, fire) and groups by
                    // territory and fire Id, so each fire appears once with all its threatened
                    // settlements, each carrying that settlement's distance.
                    var threatTreeFire = districtThreatList.SelectMany(
                       t => t.ThreatInfoList,
                        (t, inf) => new { t.TerritoryName, t.DistrictName, Info = inf }).ToList()
                        .GroupBy(g => new { g.TerritoryName, g.Info.Id })
                        .Select(s => new
                        {
                            s.Key.TerritoryName,
                            Fires = s.Take(1).Select(n => new ThreatFireInfo
                            {
                                Id = n.Info.Id,
                                Number = n.Info.Number,
                                FireInfo = n.Info.Info,
                                Districts = s.Select(d => new DistrictThreatInfoByFire {DistrictName = d.DistrictName + " " + d.Info.Distance, TerritoryName = d.TerritoryName}).ToList()
                            }).ToList()
                        }).GroupBy(g => g.TerritoryName)
                        .Select(s => new TerritoryThreatInfoByFire {TerritoryName = s.Key, Fires = s.SelectMany(a => a.Fires).ToList() }).Distinct().ToList();
                    // Each fire node takes its Id, number and info from the first row of its
                    // (territory, Id) group, while Districts takes all rows. The outer GroupBy
                    // then merges these per-fire groups into a single node per territory.
                    tvThreatLocalityByFires.ItemsSource = threatTreeFire;                    
                    // Forces a layout pass so both trees reflect the new sources immediately.
                    UpdateLayout();
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the trees is only logged. A tree already rebound
                // before the failure keeps its new source.
                RC.Get<ILog>().Error(ex);
            }
        }


        /// <summary>
        ///     Инициализация объекта
        /// </summary>
        /// <param name="data">Данные</param>
        /// <param name="editMode">Режим редактирванияп</param>
        /// <param name="args">Аргументы</param>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // The data, editMode and args arguments are ignored; the control always reloads from
            // the situation held by RC.
            RefreshDifficultFireDangerSituationForm();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Hyperlink throws here and ends up in the logged catch
                // below.
                var s = (Hyperlink)sender;                
                // The hyperlink's NavigateUri text is passed unchanged as the argument for the
                // "editor.FireCard" editor. A null NavigateUri throws and is logged.
                RC.GetUnsafe<Torsalin.GenUI.Interfaces.IEditorManager>().OpenEditor("editor.FireCard", s.NavigateUri.OriginalString);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
            }
        }
	}
}
