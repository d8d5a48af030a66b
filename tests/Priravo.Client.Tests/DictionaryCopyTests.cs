using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml.Linq;
using Data.Galretia.Model.Old;
using Priravo.Client.Logic;
using Priravo.Client.Model;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.Common.Environment;
using Torsalin.Common.Querying;
using Torsalin.Interfaces.Environment;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.Processing;
using Torsalin.Server.Services.Processing.MessageDriven;
using Xunit;

namespace Priravo.Client.Tests
{
    /// <summary>
    /// The dictionary check and copy of the settings (021's DictionaryCopyManager) reach
    /// 016's copy task through the message-driven centre, and its answers come back to the manager.
    /// The Yasen model's records are those of the processing centre the task reads and saves through.
    /// </summary>
    public class DictionaryCopyTests : IDisposable
    {
        /// <summary>
        /// The generated data service client the context calls by name: the year's territories,
        /// and SendMessage through the server's WcfContextDataService.
        /// </summary>
        public class DataClient
        {
            public static List<object> Rows = new List<object>();
            public static WcfContextDataService Server;

            public DataClient(InstanceContext callback, Binding binding, EndpointAddress address) { }

            public List<object> GetObjects(UserInfo user, string objectTypeString, object query)
            {
                return Rows;
            }

            public void SendMessage(string to, string from, string subject, TypedObject obj, string clientId)
            {
                Server.SendMessage(to, from, subject, obj, clientId);
            }
        }

        /// <summary>
        /// The processing centre of the Yasen data source: its records answer the queries, saved
        /// ones join them; messages go to its subscribers (the message-driven centre) and, as the
        /// client's subscription takes them, those addressed to the settings to the manager.
        /// </summary>
        private class Center : RealProxy
        {
            public readonly List<object> Rows = new List<object>();
            public readonly List<object> Saved = new List<object>();
            public IContextListener Settings;
            private readonly List<ClientSubscription> subscriptions = new List<ClientSubscription>();
            public Action OnRead;

            public Center() : base(typeof(IProcessingCenter)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                if (call.MethodName == "GetObjects")
                {
                    if (OnRead != null)
                        OnRead();
                    result = Query(call.MethodBase.GetGenericArguments()[0], (LambdaExpression)call.Args[1]);
                }
                else if (call.MethodName == "SaveObjects")
                {
                    Saved.AddRange(((IEnumerable)call.Args[1]).Cast<object>());
                    Rows.AddRange(((IEnumerable)call.Args[1]).Cast<object>());
                }
                else if (call.MethodName == "Subscribe")
                    subscriptions.Add((ClientSubscription)call.Args[1]);
                else if (call.MethodName == "Update")
                {
                    var entry = (EntityStateEntry)call.Args[0];
                    var message = (DataMessage)entry.Entity;
                    subscriptions.ForEach(x => x.Update(entry));
                    if (message.MessageHeader.MessageTo == "Settings" && message.MessageHeader.MessageFrom == "MessageDrivenProcessingCenter.Yasen")
                        Settings.Update(entry);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }

            /// <summary> The query over the rows of the type instead of the database's set </summary>
            private object Query(Type type, LambdaExpression query)
            {
                object[] rows = Rows.Where(type.IsInstanceOfType).ToArray();
                Array typed = Array.CreateInstance(type, rows.Length);
                rows.CopyTo(typed, 0);
                var set = Expression.Constant(Queryable.AsQueryable(typed), typeof(IQueryable<>).MakeGenericType(type));
                var body = new Swap { From = query.Parameters[0], To = set }.Visit(query.Body);
                return Activator.CreateInstance(typeof(List<>).MakeGenericType(type), Expression.Lambda(body).Compile().DynamicInvoke());
            }
        }

        internal class Swap : ExpressionVisitor
        {
            public ParameterExpression From;
            public Expression To;
            protected override Expression VisitParameter(ParameterExpression node) { return node == From ? To : node; }
        }

        private readonly Center center = new Center();
        private readonly MessageDrivenProcessingCenter messageDriven;
        private readonly DictionaryCopyManager manager = new DictionaryCopyManager();

        public DictionaryCopyTests()
        {
            Assembly.LoadFrom(Path.Combine("..", "..", "..", "..", "..", "016_PriravoRegionalServer", "bin", "Debug", "net48", "Priravo.Regional.Server.dll"));
            // as 033's MessageDriven.Service.config registers the subject
            messageDriven = new MessageDrivenProcessingCenter("MessageDrivenProcessingCenter.Yasen", (IProcessingCenter)center.GetTransparentProxy(), null)
            {
                Configuration = "DictionariesCopyRequest=Priravo.Regional.Server.Services.Tasks.DictionariesCopyTask, Priravo.Regional.Server"
            };
            messageDriven.Start();
            center.Settings = manager;
            DataClient.Server = new WcfContextDataService((IProcessingCenter)center.GetTransparentProxy());
            DataClient.Rows.Clear();
            RC.Register<IUser>(new Torsalin.Common.Environment.User { Login = "operator" });
            RC.Register<IPriravoAssociation>(new PriravoAssociation { SubjectCode = "66" });
            RC.RegisterContext<YasenOldEntities>(new ClientContext(typeof(DataClient), "net.tcp://127.0.0.1:1/Yasen", RC.Get<IUser>(), new object()));
        }

        public void Dispose()
        {
            RC.UnregisterContext<YasenOldEntities>();
            RC.Unregister<IPriravoAssociation>();
            RC.Unregister<IUser>();
            messageDriven.Dispose();
        }

        private static XElement Ask(Action<Action<int, XElement>> send, int year)
        {
            XElement answer = null;
            int answeredYear = 0;
            var done = new ManualResetEvent(false);
            send((y, xml) => { answeredYear = y; answer = xml; done.Set(); });
            Assert.True(done.WaitOne(10000));
            Assert.Equal(year, answeredYear);
            return answer;
        }

        private static DictionaryCopyModel Dictionary<T>(string name)
        {
            return new DictionaryCopyModel(new ObjectDefinition { Type = typeof(T), NativeName = name }, true);
        }

        [Fact]
        public void CheckAndCopy_TheTasksAnswersReachTheManager()
        {
            var okrug = new Okrug { OkrugId = Guid.NewGuid(), cod = "4", year = 2025 };
            var ter = new Ter { TerId = Guid.NewGuid(), ter1 = "66", Year = 2025, OkrugId = okrug.OkrugId };
            var otherTer = new Ter { TerId = Guid.NewGuid(), ter1 = "67", Year = 2025 };
            center.Rows.AddRange(new object[]
            {
                okrug, ter, otherTer,
                new ALO { AloId = Guid.NewGuid(), alo_name = "Ревдинская", Year = 2025, TerId = ter.TerId },
                new ALO { AloId = Guid.NewGuid(), alo_name = "Тюменская", Year = 2025, TerId = otherTer.TerId }
            });
            // the year's territories of the subject, as the client reads them for the check
            DataClient.Rows.Add(ter);

            XElement check = Ask(done => manager.CheckDictionariesForYear(2025, done), 2025);
            Assert.Equal("Checked", check.Attribute("OverallResult").Value);
            Assert.Equal(11, check.Elements("Dictionary").Count());
            Assert.Equal(new[] { typeof(Okrug).FullName, typeof(Ter).FullName, typeof(ALO).FullName },
                check.Elements("Dictionary").Where(x => x.Attribute("IsExist").Value == "true").Select(x => x.Attribute("Type").Value));
            Assert.False(manager.GetIsDictionariesFilled(check));

            var chosen = new[] { Dictionary<Okrug>("Округа"), Dictionary<Ter>("Районы"), Dictionary<ALO>("АЛО") };
            XElement copy = Ask(done => manager.CopyDictionaries(2025, 2026, chosen, done), 2026);
            Assert.True(manager.GetIsCopyingSucceed(copy));
            Assert.Equal(3, copy.Elements("Dictionary").Count());
            var newOkrug = center.Saved.OfType<Okrug>().Single();
            var newTer = center.Saved.OfType<Ter>().Single();
            var newAlo = center.Saved.OfType<ALO>().Single();
            Assert.Equal(2026m, newOkrug.year);
            Assert.Equal("66", newTer.ter1);
            Assert.Equal(2026, newTer.Year);
            Assert.NotEqual(ter.TerId, newTer.TerId);
            Assert.Equal(newOkrug.OkrugId, newTer.OkrugId);
            Assert.Equal("Ревдинская", newAlo.alo_name);
            Assert.Equal(newTer.TerId, newAlo.TerId);

            // a second copy finds the records already in the destination year
            Assert.True(manager.GetIsCopyingSucceed(Ask(done => manager.CopyDictionaries(2025, 2026, chosen, done), 2026)));
            Assert.Equal(3, center.Saved.Count);
        }

        [Fact]
        public void Copy_WithoutTheLinkedRecordsInTheDestinationYear_FailsAndAChecksMeanwhileSeeItRunning()
        {
            var ter = new Ter { TerId = Guid.NewGuid(), ter1 = "66", Year = 2025 };
            center.Rows.AddRange(new object[] { ter, new ALO { AloId = Guid.NewGuid(), alo_name = "Ревдинская", Year = 2025, TerId = ter.TerId } });
            var chosen = Dictionary<ALO>("АЛО");
            // the list Initialize takes from the server's definitions
            typeof(DictionaryCopyManager).GetProperty("DictionariesToCopy").SetValue(manager, new System.Collections.ObjectModel.ObservableCollection<DictionaryCopyModel> { chosen }, null);
            XElement meanwhile = null;
            center.OnRead = () =>
            {
                center.OnRead = null;
                meanwhile = Ask(done => manager.CheckDictionariesForYear(2027, done), 2027);
            };

            XElement copy = Ask(done => manager.CopyDictionaries(2025, 2027, new[] { chosen }, done), 2027);

            Assert.True(manager.GetIsCopyingInProgress(meanwhile));
            Assert.False(manager.GetIsCopyingSucceed(copy));
            string error;
            Assert.True(manager.GetIsCopyingFailed(copy, out error));
            Assert.Equal("Нет записи справочника Ter за 2027 год, на которую ссылается ALO.TerId Справочник \"АЛО\"." + Environment.NewLine, error);
            Assert.Empty(center.Saved);
        }
    }
}
