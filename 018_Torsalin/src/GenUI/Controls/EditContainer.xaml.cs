/*
 * Hosts a WPF edit card for one object. Initialize resolves the client context, loads the shared
 * templating data source, builds an EntityUIView from the card's edit definition, gathers nested
 * visualizers by reflection and initializes them. Save validates every IValidateable visualizer
 * and, only if none fail, saves each ISaveable and then runs DoAfterSave on each. Initialize must
 * run before Save, because it creates the visualizers list.
 */
using Torsalin.Common.Querying;
using Torsalin.GenUI;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Configuration.Card;
using Torsalin.UI.WPF.Card;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.GenUI.Controls {
    /// <summary>
    /// Логика взаимодействия для EditContainer.xaml
    /// </summary>
    public partial class EditContainer : UserControl, IGenUICard {
        public EditContainer(CardDefinition cardConfig) {
            InitializeComponent();

            CardConfig = cardConfig;
        }

        IClientContext context;
        CardDefinition ui;
        public CardDefinition CardConfig { get { return ui; } private set { ui = value; } }

        object editedObject;
        CardEditMode mode;

        public void Initialize(object editedObject, CardEditMode mode) {
            this.editedObject = editedObject;
            this.mode = mode;
            // Rebuilt on every Initialize call, so re-initializing does not keep visualizers from
            // an earlier view.
            visualizers = new List<FrameworkElement>(10);

            this.context = ContextManager.Instance.GetContext(CardConfig.Info.Context);
            TemplatingContext.Instance.LoadCommonDataSource(CardConfig, editedObject);

            try {
                // Cleared so that a repeated Initialize replaces the previous view instead of
                // stacking a second one.
                EditLayout.Children.Clear();

                EntityUIView v = new EntityUIView(editedObject, context, true);
                v.Initialize(CardConfig.UI.Edit);
                EditLayout.Children.Add(v);

                // The title's {item} placeholder becomes the object's ToString wrapped in bold
                // tags, e.g. "Edit {item}" with "Order 5" gives "Edit <b>Order 5</b>".
                CardTitle.Text = CardConfig.Info.GetLocalized(CardConfig.Info.Title).Replace("{item}", string.Format("<b>{0}</b>", editedObject.ToString()));

                EnumVisualizers(v, visualizers);

                foreach (FrameworkElement el in visualizers) {
                    if (el is IGenUIVisualizer)
                        (el as IGenUIVisualizer).Initialize();
                }

                //Глобальный запрет на редактирование
                if (CardConfig.Info.ReadOnly || (editedObject as IEntityBase).IsArchived) {
                    // A read-only card or an archived entity shows the error marker and hides
                    // Save; the fields stay as built.
                    ctrError.Visibility = Visibility.Visible;
                    BtnSave.Visibility = Visibility.Collapsed;
                }
            }

            catch (Exception ex) {
                // Any failure while building is logged and reported, and the layout may be left
                // partly filled.
                Log.Error(ex.Message);
                GenUIErrors.Show(GenUILocalizer.Text("GenUI_CloseWindowGenUiError"));
            }
        }

        private static void EnumVisualizers(object current, List<FrameworkElement> visualizers) {
            // The root is seeded into the visited set so back-references to it are not walked
            // again.
            EnumVisualizers(current, visualizers, new HashSet<object> { current });
        }

        private static void EnumVisualizers(object current, List<FrameworkElement> visualizers, HashSet<object> visited) {
            // A property named by Event_NestedVisualizers, if present, supplies a ready list that
            // is added as a whole.
            var p = current.GetType().GetProperty(StdGenUIElement.Event_NestedVisualizers);
            if (p != null)
                visualizers.AddRange((List<FrameworkElement>)p.GetGetMethod().Invoke(current, new object[0]));

            var ps = current.GetType().GetProperties();
            foreach (PropertyInfo pi in ps) {
                if (pi.GetValue(current) != null) {
                    object val = pi.GetValue(current);
                    // visited.Add returns false for an element already seen, which stops endless
                    // recursion through mutual references; only FrameworkElement subclasses are
                    // followed.
                    if (val.GetType().IsSubclassOf(typeof(FrameworkElement)) && visited.Add(val)) {
                        FrameworkElement fe = (FrameworkElement)val;

                        if (fe is IGenUIVisualizer)
                            visualizers.Add(fe);

                        EnumVisualizers(val, visualizers, visited);
                    }
                }
            }
        }

        #region Сохранение
        List<FrameworkElement> visualizers;

        public bool Save() {
            // View mode saves nothing and reports success.
            if (mode == CardEditMode.View)
                return true;

            try {
                // Failing validators are sorted by Order, but only whether any exist decides the
                // outcome.
                var evs = visualizers.Select(l => l as IValidateable).Where(l => l != null && !l.Validate())
                         .OrderBy(l => { return (l as IGenUIVisualizer).VisualDefinition.Order; }).ToList();

                bool res = true;

                if (evs.Count > 0) {
                    res = false;
                }

                if (res) {

                    var svs = visualizers.Select(l => l as ISaveable).Where(l => l != null)
                         .OrderBy(l => { return (l as IGenUIVisualizer).VisualDefinition.Order; }).ToList();

                    // Every Save finishes before any DoAfterSave, so after-save steps see all
                    // visualizers already saved, in Order sequence.
                    foreach (var s in svs) {
                        s.Save();
                    }

                    foreach (var s in svs) {
                        s.DoAfterSave();
                    }
                    
                    return true;
                }
            }
            catch (Exception e) {
                Log.Error(e.Message, "EditContainer_Save");
                GenUIErrors.Show(GenUILocalizer.Text("GenUI_SaveError"));
            }

            // Reached when validation fails or an exception was caught.
            return false;
        }
        #endregion

        #region Обработка событий кнопок
        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            // In View mode the button only closes; otherwise a successful save sets DialogResult,
            // which closes a dialog window.
            if (mode == CardEditMode.View) {
                (Parent as Window).Close();
            } else if (Save()) {
                (Parent as Window).DialogResult = true;
            }
        }

        /// <summary>
        /// Closes without saving or validating.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e) {
            (Parent as Window).Close();
        }
        #endregion
    }
}
