namespace Torsalin.Common.Observer
{
    /// <summary>
    /// Наблюдатель, который сам является наблюдаемым субъектом: полученные объекты
    /// пересылает своим наблюдателям.
    /// </summary>
    public interface IObservableObserver : IObserver, IObservableSubject
    {
    }
}
