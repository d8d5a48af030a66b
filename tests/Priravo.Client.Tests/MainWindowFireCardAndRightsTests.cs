using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Data.Galretia.Model.Old;
using Priravo.Client.Initialization;
using Priravo.Common.Logic;
using Torsalin.Common.Environment;
using Torsalin.Common.Notification;
using Torsalin.Common.Querying;
using Torsalin.Common.Querying.Filters;
using Torsalin.GenUI.Interfaces;
using Torsalin.Interfaces.Environment;
using Torsalin.Interfaces.Logging;
using Torsalin.Logging.Nlog;
using Torsalin.ReferenceCollector;
using Torsalin.Security.Dongle.Model;
using Torsalin.UI.Authentication;
using Torsalin.UI.Notification;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// The main window stays shut after a refused licence check; the fire card's object
    /// provider and the rights reach the data context.
    /// </summary>
    public class MainWindowFireCardAndRightsTests : IDisposable
    {
        /// <summary>
        /// The start form as the steps see it: the user the login registered.
        /// </summary>
        class Form : IAuthenticationForm
        {
            public bool AllowSavePassword { set { } }
            public bool ResetPassword { set { } }
            public string ApplicationName { set { } }
            public void AddCombo(string label, Dictionary<object, string> list) { }
            public void SetUsersComboBox(IList<IUser> usersList) { }
            public void TryExecuteFromCurrentStage() { }
            public void SetBorderEnabled(bool enabled) { }
            public void SetProductName(string productName) { }
            public void SetErrorMessage(string message) { }
            public string Server { get { return "net.tcp://127.0.0.1:17010/"; } }
            public IUser User { get { return RC.GetUnsafe<IUser>(); } }
            public ILoginPassword LoginPassword { get { return null; } }
        }

        /// <summary>
        /// The shape of the generated data service client the context calls by name, answering
        /// in the process.
        /// </summary>
        public class DataClient
        {
            public static List<object> Rows = new List<object>();
            public static string QueriedType;
            public static object Query;
            public static object Saved;

            public DataClient(InstanceContext callback, Binding binding, EndpointAddress address) { }

            public List<object> GetObjects(UserInfo user, string objectTypeString, object query)
            {
                QueriedType = objectTypeString;
                Query = query;
                return Rows;
            }

            public void SaveObjects(UserInfo user, object obj)
            {
                Saved = obj;
            }
        }

        public MainWindowFireCardAndRightsTests()
        {
            RC.Register<ILog>(new Nlogger());
            RC.Register<IEntityMonitor>(new EntityMonitor());
            RC.Register<IUser>(new Torsalin.Common.Environment.User { Login = "admin" });
            DataClient.Rows.Clear();
        }

        public void Dispose()
        {
            RC.Unregister<IEntityMonitor>();
            RC.Unregister<IUser>();
            RC.UnregisterContext<YasenOldEntities>();
        }

        [Fact]
        public void MainWindow_AfterARefusedLicenceCheck_DoesNotOpen()
        {
            var steps = Selmenia.StartSteps.Create(false, System.Windows.Threading.Dispatcher.CurrentDispatcher);
            var form = new Form();
            RC.Get<IEntityMonitor>().Notify(EntityMonitorEvent.Added, new ChkA(null, "Ключ защиты не найден"));

            var licence = steps.OfType<DbDisconnect>().Single().Execute(form);
            var mainWindow = steps.OfType<Selmenia.MainWindowInitialization>().Single().Execute(form);

            Assert.False(licence.Result);
            Assert.Equal("Ключ защиты не найден", licence.ErrorMessage);
            Assert.False(mainWindow.Result);
            Assert.False(mainWindow.WindowShowed);
        }

        [Fact]
        public void FireCard_ProviderRegisteredAsGeneric_LoadsAndSavesThroughTheDataContext()
        {
            // As the contexts step (ClientContextInitialization) registers the data context and
            // the providers; the context's service client answers here in the process.
            RC.RegisterGeneric(typeof(IObjectProvider<>), typeof(Priravo.Client.Logic.PriravoCCObjectProvider<>));
            RC.RegisterContext<YasenOldEntities>(new ClientContext(typeof(DataClient), "net.tcp://127.0.0.1:1/Yasen", RC.Get<IUser>(), new object()));
            var fire = new Fires { id = "F-1" };
            DataClient.Rows.Add(fire);

            // FireCard.2 takes the provider, FireCard.7 reads the fire by id, FireCard.6 saves it.
            var provider = (IObjectProvider)RC.Get<IObjectProvider<Fires>>();
            var loaded = provider.GetList(new List<FilterDescriptor> { new FilterDescriptor("id", FilterCondition.Equal, "F-1") }, new[] { "Dinamika.Pstate" }).Cast<Fires>().FirstOrDefault();
            provider.SaveObject(fire);

            Assert.IsType<Priravo.Client.Logic.PriravoCCObjectProvider<Fires>>(provider);
            Assert.Same(fire, loaded);
            Assert.Equal(typeof(Fires).FullName, DataClient.QueriedType);
            Assert.Equal(new[] { "Dinamika.Pstate" }, ((QueryArgs)DataClient.Query).Includes);
            Assert.Same(fire, DataClient.Saved);
        }

        [Fact]
        public void Rights_AreTheAccessListEntriesOfTheEntityType()
        {
            RC.RegisterContext<YasenOldEntities>(new ClientContext(typeof(DataClient), "net.tcp://127.0.0.1:1/Yasen", RC.Get<IUser>(), new object()));
            DataClient.Rows.Add(new AccessList { ObjectType = "Fires", AccessActionId = (int)AccessActionType.Create });

            var manager = new UIAccessManager();

            Assert.True(manager.IsHasRight("Fires", AccessActionType.Create));
            Assert.False(manager.IsHasRight("Fires", AccessActionType.Delete));
            Assert.Equal(typeof(AccessList).FullName, DataClient.QueriedType);
        }
    }
}
