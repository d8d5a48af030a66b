/// <summary>
/// Abstract base for presenters, holding a settable view of type TView.
/// </summary>
public abstract class Presenter<TView>
{
    public TView View { get; set; }
}
