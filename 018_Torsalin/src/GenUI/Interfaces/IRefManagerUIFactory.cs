using System.Configuration;
using Torsalin.ReferenceCollector;

namespace Torsalin.GenUI.Interfaces
{
    /// <summary>
    /// Makes the reference manager: the client's keyed settings ("GIS/MapXMapPath", ...).
    /// </summary>
    public interface IRefManagerUIFactory
    {
        IRefManager CreateRefManager();
    }

    public interface IRefManager
    {
        string this[string key] { get; }
    }

    /// <summary>
    /// Gives the factory registered in RC; without one, the reference manager reads the
    /// appSettings of the program's config.
    /// </summary>
    public static class UIFactory
    {
        public static T GetFactoryFor<T>() where T : class
        {
            if (RC.IsRegistered<T>())
                return RC.Get<T>();
            return new AppSettingsRefManager() as T;
        }

        private class AppSettingsRefManager : IRefManagerUIFactory, IRefManager
        {
            public IRefManager CreateRefManager() { return this; }
            public string this[string key] { get { return ConfigurationManager.AppSettings[key]; } }
        }
    }
}
