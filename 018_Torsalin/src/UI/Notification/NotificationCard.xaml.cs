/*
 * A persistable part whose constructor loads its XAML layout and binds a new
 * NotificationCardViewModel as its data context; Save reports success.
 */
using System;
using System.Collections.Generic;
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Enums;
using Torsalin.MetaData.Configuration.Part;
using Torsalin.UI.Notification.ViewModel;

namespace Torsalin.UI.Notification;

/// <summary>
///     Interaction logic for NotificationCard.xaml
/// </summary>
public partial class NotificationCard : PersistablePart
{
    private readonly NotificationCardViewModel _viewModel;

    public NotificationCard(PartDefinition partDefinition)
        : base(partDefinition)
    {
        InitializeComponent();
        DataContext = _viewModel = new NotificationCardViewModel();
    }

    public override void Initialize(object data, CardEditMode editMode,
        Dictionary<string, object> args)
    {
    }

    public override bool Save()
    {
        return true;
    }

    /// <summary>
    /// Because it is declared with new, this hides the base event, so handlers added through a
    /// PersistablePart reference attach to the base event instead.
    /// </summary>
    public new event EventHandler PrimaryDataSaved;
}
