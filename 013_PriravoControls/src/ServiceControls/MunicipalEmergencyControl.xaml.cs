/*
 * Shows big forest fires grouped by territory and then by district, built from the current
 * DifficultFireDangerSituation. Initialize triggers the refresh. The refresh flattens the
 * situation's items into district rows and expands them into fire-id rows from two lists: fires
 * not localized and fires older than two days. An id found in both lists is merged into one row
 * with a combined status. Each row is matched to a fire record, and the grouped result is bound to
 * tvMunicipalEmergency. A hyperlink click opens the fire card editor. Exceptions in both paths are
 * logged and not rethrown.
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
    /// Interaction logic for MunicipalEmergencyControl.xaml
    /// </summary>
    public partial class MunicipalEmergencyControl : Part
    {
        public MunicipalEmergencyControl()
        {
            InitializeComponent();
        }
        #region Фабрика объектов

        public MunicipalEmergencyControl(PartDefinition partDefinition)
            : base(partDefinition)
        {
            InitializeComponent();
        }

        #endregion
        public void RefreshDifficultFireDangerSituationForm()
        {
            try
            {
                #region Библиотека
                // If no situation is returned, the tree keeps its previous ItemsSource and only
                // the layout update runs.
                var situation = RC.Get<DifficultFireDangerSituation>();
                if (situation != null)
                {
                    // Each situation item has a territory name and a list of municipal
                    // emergencies, and each emergency becomes one row with its district and two
                    // fire-id lists. For example, an item with districts A and B gives two rows.
                    var districtList = situation.DifficultFireDangerSituationItemList.Select(y => new { TerName = y.TerName, MunicipalEmergencyList = y.MunEmergency.MunicipalEmergencyList }).ToList().SelectMany(munEm => munEm.MunicipalEmergencyList, (munEm, me) => new
                    {
                        TerName = munEm.TerName,
                        DistrictName = me.DistrictName,
                        NotLokBigfireList = me.NotLokBigfireList,
                        TwoDayFireList = me.TwoDayFireList
                    }).ToList();
                    var notLocalizedList = districtList.SelectMany(me => me.NotLokBigfireList, (me, nl) => new
                    {
                        TerName = me.TerName,
                        DistrictName = me.DistrictName,
                        Id = nl,
                        status = "(не локализован крупный лесной пожар)"
                    }).ToList();
                    var twoDayList = districtList.SelectMany(me => me.TwoDayFireList, (me, td) => new
                    {
                        TerName = me.TerName,
                        DistrictName = me.DistrictName,
                        Id = td,
                        status = "(действует более 2-х суток)"
                    }).ToList();
                    IEnumerable<TerritoryBigFireInfo> territoryBigFireInfo;
                    // With not-localized ids {1,2} and two-day ids {2,3}, this keeps the
                    // not-localized row for id 2.
                    var dubleList = notLocalizedList.Where(w => twoDayList.Any(t => t.Id == w.Id)).ToList();

                    // Rows whose id is in neither duplicate are taken from both lists. The example
                    // gives id 1 as not localized and id 3 as two days. Union also drops rows that
                    // are equal in every property.
                    var oldLogicList = notLocalizedList.Where(nl => dubleList.All(d => d.Id != nl.Id)).Union(twoDayList.Where(nl => dubleList.All(d => d.Id != nl.Id))).ToList();
                    foreach (var d in dubleList)
                    {
                        // Id 2 is added once with the combined status, so each fire id ends up
                        // with a single status per district row.
                        oldLogicList.Add(new { TerName = d.TerName, DistrictName = d.DistrictName, Id = d.Id, status = "(не локализован крупный лесной пожар, действует более 2-х суток)" });
                    }

                    // Fire records from all situation items are pooled. Distinct relies on the
                    // equality of the fire record type.
                    var fireList = situation.DifficultFireDangerSituationItemList.SelectMany(s => s.FireInfoList).Distinct().ToList();
                    // Ids with no record whose GUID matches are dropped. Sorting by territory and
                    // then district before the GroupBy calls fixes the order of groups and of
                    // fires inside them. The resulting BigfireInfo.Id is the record's Id, not the
                    // GUID used for matching.
                    territoryBigFireInfo = oldLogicList.Select(s => new { s.TerName, s.DistrictName, s.Id, fireInfo = fireList.FirstOrDefault(f => f.GUID == s.Id), s.status }).Where(w => w.fireInfo != null).
                        OrderBy(o => o.TerName).ThenBy(o => o.DistrictName).ToList().Select(s => new { s.TerName, s.DistrictName, fInfo = new BigfireInfo { Id = s.fireInfo.Id, Info = $"{s.fireInfo.PrinadName}, {s.fireInfo.ForestryName} лес-во, ", Number = $"№ {s.fireInfo.Number}", Text = s.status } }).
                        GroupBy(g => new { g.TerName, g.DistrictName }).Select(s => new DistrictBigFireInfo { TerritoryName = s.Key.TerName, DistrictName = s.Key.DistrictName, BigFires = s.Select(b => b.fInfo).ToList() }).ToList().GroupBy(x => x.TerritoryName)
                        .Select(x => new TerritoryBigFireInfo { TerritoryName = x.Key, DistrictInfo = x.ToList() });
                    // The last Select is not materialized, so the sequence is evaluated when the
                    // tree enumerates it.
                    tvMunicipalEmergency.ItemsSource = territoryBigFireInfo;
                }
                #endregion
                UpdateLayout();
            }
            catch (Exception e)
            {
                RC.Get<ILog>().Error(e, true);
            }
        }

        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            // The data, mode and args are not used, so each Initialize rebuilds the tree from the
            // current situation.
            RefreshDifficultFireDangerSituationForm();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Hyperlink hl = (Hyperlink)sender;
                // The link's NavigateUri string is passed as the key for the "editor.FireCard"
                // editor. A sender that is not a Hyperlink makes the cast throw, and the exception
                // is logged.
                RC.GetUnsafe<Torsalin.GenUI.Interfaces.IEditorManager>().OpenEditor("editor.FireCard", hl.NavigateUri.OriginalString);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
            }
        }
        /// <summary>
        /// Класс, описывающий таблицу - муниципальные образования - крупные лесные пожары - районы 
        /// </summary>
        internal class TerritoryBigFireInfo
        {
            public string TerritoryName { get; set; }
            /// <summary>
            /// Districts of this territory, in the order set by the sort in the refresh.
            /// </summary>
            public IList<DistrictBigFireInfo> DistrictInfo { get; set; }
        }
        internal class DistrictBigFireInfo
        {
            public string DistrictName { get; set; }
            public string TerritoryName { get; set; }
            /// <summary>
            /// One entry per matched fire id in this district.
            /// </summary>
            public IList<BigfireInfo> BigFires { get; set; }
        }
        internal class BigfireInfo
        {
            public string Id { get; set; }
            public string Number { get; set; }
            public string Info { get; set; }
            public string Text { get; set; }
        }
    }
}
