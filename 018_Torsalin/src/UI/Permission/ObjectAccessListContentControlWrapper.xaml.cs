/*
 * Wraps the rights editor ctrRights with a heading and lets a binding drive it through
 * ShowFromModel, an array holding the object name, object id and object type in that order. Each
 * change to that property runs the static callback. The callback shows the editor for those three
 * values when all are non-null and hides it otherwise. Cancel only hides the editor, while Save
 * calls the editor's SaveRights and then hides.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torsalin.UI.Permission {
    /// <summary>
    /// Логика взаимодействия для ObjectAccessListContentControlWrapper.xaml
    /// </summary>
    public partial class ObjectAccessListContentControlWrapper : UserControl {
        public static readonly DependencyProperty ShowFromModelProperty;

        static ObjectAccessListContentControlWrapper() {
            // The default three-null array is created once and shared as the metadata default by
            // every instance. The change callback does not run for this default, only for values
            // assigned later.
            ShowFromModelProperty = DependencyProperty.Register("ShowFromModel", typeof(Object[]), typeof(ObjectAccessListContentControlWrapper), new PropertyMetadata(new Object[] { null, null, null }, new PropertyChangedCallback(PropertyChangedCallback)));
        }

        public ObjectAccessListContentControlWrapper() {
            InitializeComponent();
        }

        public Object[] ShowFromModel {
            get { return (Object[])GetValue(ShowFromModelProperty); }
            set { SetValue(ShowFromModelProperty, value); }
        }

        public void Hide() {
            ctrTopLabel.Visibility = Visibility.Collapsed;
            ctrRights.Hide();
        }

        public void Show(String objectName, Object objectId, String objectType) {
            ctrTopLabel.Text = "Перечень прав доступа для " + objectName;
            ctrTopLabel.Visibility = Visibility.Visible;
            // Refresh takes the type before the id, the reverse of the order of this method's
            // parameters.
            ctrRights.Refresh(objectType, objectId);
        }

        void ctrRightsButtonCancel_Click(Object sender, RoutedEventArgs e) {
            Hide();
        }

        void ctrRightsButtonSave_Click(Object sender, RoutedEventArgs e) {
            ctrRights.SaveRights();
            Hide();
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
            if (dependencyObject is ObjectAccessListContentControlWrapper grCurrency) {
                var newProperty = (Object[])dependencyPropertyChangedEventArgs.NewValue;

                // The array must have at least three elements, or the indexing throws. The first
                // element is cast with "as", so a non-string name passes this null check and
                // becomes null, leaving the heading as just the prefix. For example, {"Order 7",
                // 42, "Order"} shows the heading for Order 7 and refreshes the editor with
                // ("Order", 42).
                if (newProperty == null || newProperty[0] == null || newProperty[1] == null || newProperty[2] == null)
                    grCurrency.Hide();
                else
                    grCurrency.Show(newProperty[0] as String, newProperty[1], newProperty[2] as String);
            }
        }

    }
}
