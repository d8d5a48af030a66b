/*
 * Turns a report definition into a setup page. A report setup object is created by reflection from
 * the part's type name. It then receives the definition and a flat list of the part's
 * configuration items. A setup part is built from the same part definition, and each action
 * definition becomes a button in a wrap panel. Build is the only entry point, and the private
 * steps run in a fixed order inside BuildFromConfiguration, all writing into the one
 * ReportSetupPage they share.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.MetaData.Configuration.Report;

namespace Torsalin.GenUI.Builders
{
    public class ReportSetupBuilder : IReportSetupBuilder
    {
        #region Public Methods



        /// <summary>
        /// A null definition gives a null result instead of an exception, so callers must check the
        /// return value.
        /// </summary>
        public IReportSetup Build(ReportDefinition reportDefinition)
        {
            if (reportDefinition == null)
            {
                return null;
            }

            return BuildFromConfiguration(reportDefinition);
        }

        #endregion



        #region Private Methods



        private IReportSetup BuildFromConfiguration(ReportDefinition reportDefinition)
        {
            // The page starts in edit mode with its action holder already created, because the
            // dynamic assignments that follow write into that holder.
            var setupPage = new ReportSetupPage
            {
                ActionHolder = BuildFromType(reportDefinition.Part.Type),
                CardEditMode = CardEditMode.Edit
            };

            // The holder is used through dynamic, so ReportDefinition and Cards are bound at run
            // time on the concrete type named by the part; if that type lacks either settable
            // member, the assignment throws a binder exception here instead of failing at compile
            // time.
            var parameters = (dynamic)setupPage.ActionHolder;
            
            parameters.ReportDefinition = reportDefinition;

            // Cards receives the flattened item list returned by CreateParametersObject.
            parameters.Cards = CreateParametersObject(reportDefinition);

            BuildReportSetupPart(setupPage, reportDefinition);

            BuildReportActions(setupPage, reportDefinition);

            return setupPage;
        }



        private object CreateParametersObject(ReportDefinition reportDefinition)
        {
            // The returned list holds every configuration item of the part, in the order
            // CollectItems visits them.
            var items = new List<ConfigItemDefinition>();

            CollectItems(reportDefinition.Part, items);
            
            var properties = new Dictionary<string, object>();
            foreach (var option in reportDefinition.Options.Extended)
            {
                var options = new Dictionary<string, object>();
                properties.Add(option.Code, options);
                foreach (var report in reportDefinition.Reports)
                {
                    if(!report.Options.ContainsKey(option.Code))
                        continue;
                    var optionsOfOption = report.Options[option.Code];
                    if (!optionsOfOption.ContainsKey(report.ReportType))
                        options.Add(report.ReportType, optionsOfOption["*"]);
                    else
                        options.Add(report.ReportType, optionsOfOption[report.ReportType]);
                }
            }
            
            return items;
        }



        /// <summary>
        /// Walks the part depth-first: section items come first, then items from the part's stacks,
        /// and the part's own items last. For example, a part with one section holding item a, one
        /// stack holding item b and its own item c yields a, b, c.
        /// </summary>
        private void CollectItems(PartDefinition part, List<ConfigItemDefinition> items)
        {
            foreach (var section in part.Sections)
                CollectItems(section, items);

            foreach (var stack in part.Stacks)
                CollectItems(stack, items);

            foreach (var item in part.Items)
                items.Add(item);
        }



        /// <summary>
        /// Nested stack items are added before the section's own items.
        /// </summary>
        private void CollectItems(SectionDefinition section, List<ConfigItemDefinition> items)
        {
            foreach (var stack in section.Stacks)
                CollectItems(stack, items);

            foreach (var item in section.Items)
                items.Add(item);
        }



        private void CollectItems(StackDefinition stack, List<ConfigItemDefinition> items)
        {
            // Recursion goes through sub-stacks of any depth before the stack's own items are
            // added.
            foreach (var subStack in stack.Stacks)
                CollectItems(subStack, items);

            foreach (var stackItem in stack.Items)
                items.Add(stackItem);
        }



        private void BuildReportSetupPart(ReportSetupPage setupPage, ReportDefinition reportDefinition)
        {
            ReportSetupPartBuilder partBuilder = new ReportSetupPartBuilder();

            // The setup part is built by a separate builder from the same part definition that
            // supplied the card items.
            IReportSetupPart part = partBuilder.Build(reportDefinition.Part);
            
            setupPage.SetupPart = part;
        }



        private void BuildReportActions(ReportSetupPage setupPage, ReportDefinition reportDefinition)
        {
            // All action buttons share one wrap panel, so they flow onto further rows when the
            // page is narrow; buttons keep the order of the definition's actions.
            WrapPanel stackActions = new WrapPanel()
            {
                Margin = new Thickness(2)
            };

            foreach (ActionDefinition action in reportDefinition.Actions)
            {
                var button = CreateActionButton(action);

                if (button != null)
                {
                    stackActions.Children.Add(button);
                }
            }

            setupPage.ReportActions.Children.Add(stackActions);
        }



        private Button CreateActionButton(ActionDefinition action)
        {
            // Each button is fixed at 100 by 30 and shows only the action text unless an image is
            // given.
            Button button = new Button()
            {
                Content = action.Text,
                Height = 30,
                Width = 100,
                Margin = new Thickness(2)
            };

            if (!string.IsNullOrEmpty(action.Image))
            {
                // With an image, the plain text content is replaced by a horizontal stack of a 16
                // by 16 icon and a label with the same text; the image string goes to the Uri
                // constructor, which accepts only an absolute URI and throws UriFormatException
                // otherwise.
                var icon = new ContentControl()
                {
                    Height = 16,
                    Width = 16,
                    Margin = new Thickness(4),
                    Content = new Image()
                    {
                        Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(action.Image)),
                        Height = 16,
                        Width = 16,
                        Stretch = Stretch.Uniform
                    },
                    VerticalAlignment = VerticalAlignment.Center
                };

                button.Content = new StackPanel()
                {
                    Children =
                    {
                        icon,
                        new Label()
                        {
                            Content = action.Text,
                            Margin = new Thickness(2, 4, 2, 4)
                        }
                    },
                    Orientation = Orientation.Horizontal,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center
                };
            }

            return button;
        }



        private IReportSetup BuildFromType(string type)
        {
            // The type must be resolvable by Type.GetType, which needs an assembly-qualified name
            // unless the type lives in the calling assembly or mscorlib, and it needs a public
            // parameterless constructor; an unresolved name gives null, which makes CreateInstance
            // throw ArgumentNullException, while a type not implementing IReportSetup yields null
            // through the as cast.
            Type objectType = Type.GetType(type);
            return Activator.CreateInstance(objectType) as IReportSetup;
        }

        #endregion
    }
}
