/*
 * Shows the current regional emergency modes for difficult fire danger situations as a tree
 * grouped by territory. RefreshDifficultFireDangerSituationForm takes the
 * DifficultFireDangerSituation object from Torsalin.ReferenceCollector.RC and builds
 * RegionalEmergencyByTer groups of RegionalEmergencyInfo texts. It binds those groups to
 * tvRegionalEmergency and switches the visibility of tvRegionalEmergency, ctrlInfo and ctrlPrim.
 * Initialize only runs that refresh, and a hyperlink click opens the fire card editor for the
 * link's address.
 */
using Data.Galretia.Model.Old;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Priravo.Controls.ServiceControls
{
    public partial class RegionalEmergencyControl : Part
    {
        public RegionalEmergencyControl()
        {
            InitializeComponent();
        }

        public RegionalEmergencyControl(PartDefinition partDefinition) : base(partDefinition)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Обновить форму с региональными режимами ЧС
        /// </summary>
        public void RefreshDifficultFireDangerSituationForm()
        {
            try
            {
                var newData = Torsalin.ReferenceCollector.RC.Get<DifficultFireDangerSituation>();
                // With nothing registered, the method returns before UpdateLayout and leaves every
                // control as it was.
                if (newData == null)
                    return;

                var ctx = Torsalin.ReferenceCollector.RC.GetContext<YasenOldEntities>();
                if (ctx != null)
                {
                    // With no Ter entries at all, the tree and ctrlPrim are hidden and ctrlInfo is
                    // shown, whatever items were received.
                    if (ctx.GetList<Ter>().Count() == 0)
                    {
                        tvRegionalEmergency.Visibility = Visibility.Collapsed;
                        ctrlInfo.Visibility = Visibility.Visible;
                        ctrlPrim.Visibility = Visibility.Collapsed;
                    }
                    else if (newData.DifficultFireDangerSituationItemList.Any())
                    {
                        // Groups on the untrimmed TerName, with null mapped to empty, and trims
                        // only the displayed name; items with TerName "A" and "A " form two groups
                        // that are both shown as A. Each item gives one RegionalEmergencyInfo
                        // whose Text is empty when RegEmergency is null.
                        var DSITerRegionalEmergencyList = newData.DifficultFireDangerSituationItemList
                            .GroupBy(g => !string.IsNullOrEmpty(g.TerName) ? g.TerName : "")
                            .Select(x => new RegionalEmergencyByTer
                            {
                                Name = x.Key.Trim(),
                                InfoCollection = x
                                    .Select(threat => new RegionalEmergencyInfo
                                    {
                                        Text = threat.RegEmergency != null ? threat.RegEmergency.Text : ""
                                    })
                                    .ToList()
                            })
                        .ToList();

                        tvRegionalEmergency.ItemsSource = DSITerRegionalEmergencyList;
                        tvRegionalEmergency.Visibility = Visibility.Visible;
                        ctrlInfo.Visibility = Visibility.Collapsed;
                        // ctrlPrim is shown when at least one territory has no text containing the
                        // phrase saying that indicators cannot be calculated. With two territories
                        // where only one has that phrase, it is shown; when no territory
                        // qualifies, this branch leaves its visibility as it was.
                        if (DSITerRegionalEmergencyList.Any(r => !r.InfoCollection.Any(i => i.Text.Contains("Показатели не могут быть рассчитаны"))))
                        {
                            ctrlPrim.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // An empty item list clears the tree's source and hides ctrlPrim, while
                        // the tree and ctrlInfo keep their current visibility.
                        ctrlPrim.Visibility = Visibility.Collapsed;
                        tvRegionalEmergency.ItemsSource = null;
                    }
                }
                UpdateLayout();
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
            }
        }

        /// <summary>
        /// data, editMode and args are not used; the form always rebuilds from the object
        /// registered in RC.
        /// </summary>
        public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
        {
            RefreshDifficultFireDangerSituationForm();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The cast assumes the handler is attached only to Hyperlink elements; the URI's
                // original string is passed to the editor.FireCard editor, and any failure is
                // logged.
                var link = (Hyperlink)sender;
                Torsalin.ReferenceCollector.RC.GetUnsafe<Torsalin.GenUI.Interfaces.IEditorManager>().OpenEditor("editor.FireCard", link.NavigateUri.OriginalString);
            }
            catch (Exception ex)
            {
                Torsalin.ReferenceCollector.RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(ex);
            }
        }

        /// <summary>
        /// Item type bound to the tree: Name holds the trimmed territory name and InfoCollection
        /// holds that territory's texts.
        /// </summary>
        internal class RegionalEmergencyByTer
        {
            public string Name { get; set; }

            public IList<RegionalEmergencyInfo> InfoCollection { get; set; }
        }

        internal class RegionalEmergencyInfo
        {
            public string Text { get; set; }
        }
    }
}
