/*
 * Builds the editor page content described by an EditorDefinition. Build passes the definition to
 * BuildFromConfiguration, which wraps its ControlType in an EditorEmbeddable when no Type is set,
 * and otherwise hands it to BuildFromType. That method makes a combo view, a tree view or a browse
 * dialog panel. The browse panel's choose and cancel buttons close their window, and the choose
 * button first sends the chosen items through HelperController. Each builder branch copies the
 * same definition properties onto the result, and only the browse branch also copies ActionsQuery.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Editor;

namespace Torsalin.GenUI.Builders
{
    public class EditorBuilder : IEditorBuilder
    {
        public IUIPageContent Build(EditorDefinition editorDefinition)
        {
            return BuildFromConfiguration(editorDefinition);
        }

        /// <summary>
        /// A null Type is the only case that skips BuildFromType, so the definition's ControlType
        /// becomes the embedded content as it is.
        /// </summary>
        private IUIPageContent BuildFromConfiguration(EditorDefinition editorDefinition)
        {
            if (editorDefinition.Type != null)
            {
                return BuildFromType(
                    editorDefinition.Type,
                    editorDefinition);
            }

            return new EditorEmbeddable(
                editorDefinition.ControlType,
                editorDefinition.Id)
            {
                ParentEditor = editorDefinition.ParentEditor,
                Container = editorDefinition.Container,
                ControllerType = editorDefinition.ControllerType,
                Handlers = editorDefinition.Handlers,
                Processors = editorDefinition.Processors,
                ParentControl = editorDefinition.Parent,
                DataSource = editorDefinition.DataSource,
                Actions = editorDefinition.Actions
            };
        }

        /// <summary>
        /// The caption and click behaviour depend on the runtime type of action. A
        /// DatabaseActionDefinition gives its Name but gets no click handler here. A
        /// UIActionDefinition gets its Name and a handler. Any other object leaves the caption
        /// "Action".
        /// </summary>
        private static Button CreateActionButton(Object action)
        {
            Button submitButton = new Button();
            String name = "Action";
            Object param = null;

            if (action is DatabaseActionDefinition)
            {
                name = ((DatabaseActionDefinition)action).Name;
                param = ((DatabaseActionDefinition)action).Parameters;
                
            }
            else if (action is UIActionDefinition)
            {
                var uiActionDefinition = (UIActionDefinition)action;
                name = uiActionDefinition.Name;

                // The lambda captures name and uiActionDefinition, so each click raises
                // EVENT_NODE_ACTION_QUERY with the values read when the button was made.
                submitButton.Click += (s, a) =>
                {
                    var nodeEventArgs = new Torsalin.GenUI.Controls.NodeEventArgs(name, uiActionDefinition.Parameters);
                    HelperController.ExecuteHandlers(Torsalin.GenUI.Controls.NodeEventArgs.EVENT_NODE_ACTION_QUERY, nodeEventArgs);
                };

            }
            submitButton.Margin = new System.Windows.Thickness(1);
            submitButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            submitButton.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;

            submitButton.Content = name;
            return submitButton;
        }

        /// <summary>
        /// The type string is matched exactly and case-sensitively, so "combo" falls to the default
        /// branch.
        /// </summary>
        private IUIPageContent BuildFromType(String type, EditorDefinition editorDefinition)
        {
            switch (type)
            {
                case "Combo":
                {
                    var control = new EditorViewCombo(editorDefinition.ControlType, editorDefinition.Id)
                    {
                        ParentEditor = editorDefinition.ParentEditor,
                        Container = editorDefinition.Container,
                        ControllerType = editorDefinition.ControllerType,
                        Handlers = editorDefinition.Handlers,
                        Processors = editorDefinition.Processors,
                        ParentControl = editorDefinition.Parent,
                        DataSource = editorDefinition.DataSource,
                        Actions = editorDefinition.Actions
                    };
                    return control;
                }
                case "RelationshipTree":
                {
                    var control = new EditorViewTree(editorDefinition.ControlType, editorDefinition.Id)
                    {
                        ParentEditor = editorDefinition.ParentEditor,
                        Container = editorDefinition.Container,
                        ControllerType = editorDefinition.ControllerType,
                        Handlers = editorDefinition.Handlers,
                        Processors = editorDefinition.Processors,
                        ParentControl = editorDefinition.Parent,
                        DataSource = editorDefinition.DataSource,
                        Actions = editorDefinition.Actions
                    };
                    return control;
                }
                // The panel is built top to bottom: a fixed 500 by 35 label, then a list area,
                // then a right-aligned row holding the choose and cancel buttons.
                case "BrowseControl":
                {
                    StackPanel browseControl = new StackPanel();
                    Label browserLabel = new Label();
                    browserLabel.Width = 500;
                    browserLabel.Height = 35;
                    browserLabel.Margin = new System.Windows.Thickness(5, 5, 0, 0);
                    browserLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    browserLabel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    browserLabel.Content = "Выбор документа";
                    browseControl.Children.Add(browserLabel);

                    Button submitButton = new Button();
                    submitButton.Margin = new System.Windows.Thickness(1);
                    submitButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    submitButton.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    submitButton.Click += new RoutedEventHandler(submitButton_Click);
                    submitButton.Content = "Выбрать";

                    

                    Button cancelButton = new Button();
                    cancelButton.Margin = new System.Windows.Thickness(1);
                    cancelButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    cancelButton.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    cancelButton.Click += new RoutedEventHandler(cancelButton_Click);
                    cancelButton.Content = "Отмена";
                    Torsalin.GenUI.Controls.NodeEventArgs arg;

                    // With Actions set, the list area is a grid over those actions. Without it,
                    // handlers for EVENT_NODE_DATASET are asked to supply the list area.
                    if (editorDefinition.Actions != null)
                    {
                        // The grid's Name "mGrid" is what submitButton_Click searches for.
                        // Extended selection lets it return several rows at once. The as cast
                        // leaves ItemsSource null, and the grid empty, when Actions is not an
                        // ObservableCollection<object>.
                        DataGrid mGrid = new DataGrid
                                             {
                                                 ItemsSource =
                                                     editorDefinition.Actions as
                                                     System.Collections.ObjectModel.ObservableCollection<object>,
                                                 Name = "mGrid",
                                                 IsReadOnly = true,
                                                 SelectionMode = DataGridSelectionMode.Extended
                                             };
                        mGrid.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(mGrid_MouseDoubleClick);

                        browseControl.Children.Add(mGrid);
                    }
                    else
                    {
                        // arg.Properties is read as soon as ExecuteHandlers returns and is cast to
                        // UIElement. It must therefore hold a UI element by then, or the cast
                        // throws.
                        arg = new Torsalin.GenUI.Controls.NodeEventArgs("Nodes", new object());
                        HelperController.ExecuteHandlers(Torsalin.GenUI.Controls.NodeEventArgs.EVENT_NODE_DATASET, arg);
                        browseControl.Children.Add((UIElement)arg.Properties);
                    }

                    // submitButton_Click climbs Parent twice from the clicked button to reach
                    // browseControl. The buttons must stay direct children of this panel, and this
                    // panel must stay a direct child of browseControl.
                    StackPanel panelButton = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right};
                    panelButton.Children.Add(submitButton);
                    panelButton.Children.Add(cancelButton);
                    browseControl.Children.Add(panelButton);

                    // Unlike the other branches, this one wraps the finished panel rather than
                    // ControlType, and it also copies ActionsQuery.
                    return new EditorEmbeddable(browseControl, editorDefinition.Id)
                               {
                                   ParentEditor = editorDefinition.ParentEditor,
                                   Container = editorDefinition.Container,
                                   ControllerType = editorDefinition.ControllerType,
                                   Handlers = editorDefinition.Handlers,
                                   Processors = editorDefinition.Processors,
                                   ParentControl = editorDefinition.Parent,
                                   DataSource = editorDefinition.DataSource,
                                   Actions = editorDefinition.Actions,
                                   ActionsQuery = editorDefinition.ActionsQuery
                               };
                }
                default:
                    // Any other Type value ends the build with an exception whose message includes
                    // the unmatched type.
                    throw new ArgumentNullException(
                        String.Format("Editor builder {0} does not supportded", type));
                    
            }
        }

        /// <summary>
        /// Closes the dialog with a false result. The dialog window is found from the button that
        /// was clicked.
        /// </summary>
        void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The modal count is popped before the dialog result is set and the window closed, in
            // the same order as in submitButton_Click.
            System.Windows.Interop.ComponentDispatcher.PopModal();
            Window.GetWindow((Button)sender).DialogResult = false;
            Window.GetWindow((Button)sender).Close();
        }

        /// <summary>
        /// Sends the current selection to EVENT_NODE_ACTION_INVOKE handlers and then closes the
        /// window with a true result. An empty tree selection instead shows a message and keeps the
        /// window open.
        /// </summary>
        void submitButton_Click(object sender, RoutedEventArgs e)
        {
            Torsalin.GenUI.Controls.NodeEventArgs arg;
            // FindName searches the window's name scope and gives null when no "local_obj" element
            // is registered or it is not an ENavigatorBase. In that case the grid path below runs.
            var component = Window.GetWindow((Button)sender).FindName(
                "local_obj") as Torsalin.GenUI.Controls.ENavigatorBase;
            // The navigator is cast to EditorEmbeddable to reach NavigatorView. Only a TreeView
            // child selects the tree path.
            if (component != null && ((EditorEmbeddable)component).NavigatorView.Child is TreeView)
            {
                var dataItem = ((TreeView)((EditorEmbeddable)component).NavigatorView.Child).SelectedItem;
                if (dataItem != null)
                {
                    arg = new Torsalin.GenUI.Controls.NodeEventArgs("SelectedItem", dataItem);
                    HelperController.ExecuteHandlers(Torsalin.GenUI.Controls.NodeEventArgs.EVENT_NODE_ACTION_INVOKE, arg);
                }
                else
                {
                    // Returning here skips PopModal and Close, so the user can pick a document and
                    // press the button again.
                    MessageBox.Show("Не выбран документ, выберите пожалуйста документ", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            }
            else
            {
                // The clicked button's parent is the button row, and that row's parent is the
                // browse panel where the "mGrid" grid was added.
                var grid = LogicalTreeHelper.FindLogicalNode(((StackPanel)((Button)sender).Parent).Parent, "mGrid") as DataGrid;
                if (grid != null)
                {
                    // The selection is copied into a fixed array, so three selected rows give a
                    // three-element array. With no rows selected, an empty array is still sent.
                    var arrayItems = new object[grid.SelectedItems.Count];
                    grid.SelectedItems.CopyTo(arrayItems, 0);
                    arg = new Torsalin.GenUI.Controls.NodeEventArgs("ArraySelectedItems", arrayItems);
                    HelperController.ExecuteHandlers(Torsalin.GenUI.Controls.NodeEventArgs.EVENT_NODE_ACTION_INVOKE, arg);
                }
            }

            // This is reached after either path, including when no grid was found and no handler
            // ran, so the window still closes with a true result.
            System.Windows.Interop.ComponentDispatcher.PopModal();
            Window.GetWindow((Button)sender).DialogResult = true;
            Window.GetWindow((Button)sender).Close();
        }

        void mGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            
        }
    }
}
