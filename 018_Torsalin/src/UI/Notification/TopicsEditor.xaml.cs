/*
 * An editor part whose constructor only loads its XAML layout, with no view model created or bound
 * as data context here.
 */
using System.Collections.Generic;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.UI.Notification.ViewModel;

namespace Torsalin.UI.Notification;

/// <summary>
///     Interaction logic for TopicsEditor.xaml
/// </summary>
public partial class TopicsEditor : Part
{
    private TopicsEditorViewModel _viewModel;

    public TopicsEditor(PartDefinition partDefinition)
        : base(partDefinition)
    {
        // Builds the element tree from the XAML before anything else uses it.
        InitializeComponent();
    }

    public override void Initialize(object data, CardEditMode editMode, Dictionary<string, object> args)
    {
    }
}
