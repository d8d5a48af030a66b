using System;
using Torsalin.GenUI.Interfaces;
using Torsalin.GisLogic;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Torsalin.UI.WPF.Tests
{
    public class MapResolverTests
    {
        private class Settings : IRefManagerUIFactory, IRefManager
        {
            public IRefManager CreateRefManager() { return this; }
            public string this[string key] { get { return key == "GIS/MapXMapPath" ? "нет/map.xml" : null; } }
        }

        // A MapX controller builds WinForms controls (no display here), so the run stops at the
        // settings file check, before any controller is made.
        [Fact]
        public void MapXIsNotCreatedWithoutItsSettingsFileAndUnknownTypesGiveNothing()
        {
            RC.Register<IRefManagerUIFactory>(new Settings());
            try
            {
                var resolver = new MapResolver();
                Assert.Throws<InvalidOperationException>(() => resolver.CreateMapX("Пожары на день"));
                Assert.Equal(0, resolver.GetCountMap(typeof(Torsalin.Gis.MapX.MapController)));
                Assert.Null(resolver.GetMapControllerByTitle("Пожары на день"));
                Assert.Null(resolver.GetMapController(typeof(string)));
            }
            finally
            {
                RC.Unregister<IRefManagerUIFactory>();
            }
        }
    }
}
