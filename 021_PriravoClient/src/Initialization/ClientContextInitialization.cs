/*
 * Connects the client to its three data services and prepares shared data for later stages.
 * Execute reads the "uriDataYasen", "uriDataCommon" and "uriDataLinking" paths from the
 * PathManager, creates a client context for each with its own callback, and registers them. The
 * first is also registered as the default IClientContext, and the second under the name "Common".
 * It then maps IObjectProvider<> to PriravoCCObjectProvider<>, initializes and registers a
 * DictionaryCopyManager, and sets HasAviaBase on the association that DbDisconnect registers.
 * Progress steps through 5, 33, 66 and 100.
 */
using Priravo.Client.Logic;
using Priravo.Common.Interfaces;
using Data.Common.Client;
using Data.Linking.Client;
using Data.Linking.Model.Old;
using Data.Galretia.Client.WcfYasenEntities;
using Data.Galretia.Model;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Environment;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using System;
using System.Linq;
namespace Priravo.Client.Initialization
{
    public class ClientContextInitialization : IScreenInitialization
    {
        /// <summary>
        /// Left at the last value reached when a step throws; each new Execute restarts it at 5.
        /// </summary>
        private int progress;
        public string Name { get { return "Настройка взаимодействия с сервером..."; } }
        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                progress = 5;
                // The result of RC.GetUnsafe is cast to PathManager, so any other implementation,
                // or none, ends in the UIException below.
                PathManager pManager = RC.GetUnsafe<IPathManager>() as PathManager;
                if (pManager == null)
                {
                    throw new UIException("Ошибка работы с менеджером путей, обратитесь к разработчику");
                }
                IClientContext context = CCHelper.CreateContext<WcfContextDataServiceClient>(pManager.GetPath("uriDataYasen"), new Data.Galretia.Model.ClientContextCallback());
                RC.Register<IClientContext>(context);
                RC.RegisterContext<YasenOldEntities>(context);
                progress = 33;
                IClientContext commonContext = CCHelper.CreateContext<Data.Common.Client.WcfCommon.WcfContextDataServiceClient>(pManager.GetPath("uriDataCommon"), new Data.Common.Client.ClientContextCallback());
                RC.Register<IClientContext>(commonContext, "Common");
                RC.RegisterContext<Data.Common.Model.Entities>(commonContext);
                progress = 66;
                RC.RegisterContext<LinkingEntities>(CCHelper.CreateContext<Data.Linking.Client.LinkingDataClient.WcfContextDataServiceClient>(pManager.GetPath("uriDataLinking"), new Data.Linking.Model.ClientContextCallback()));
                RC.RegisterGeneric(typeof(Torsalin.GenUI.Interfaces.IObjectProvider<>), typeof(PriravoCCObjectProvider<>));
                DictionaryCopyManager manager = new DictionaryCopyManager();
                manager.Initialize();
                RC.Register<DictionaryCopyManager>(manager);

                // IPriravoAssociation must already be registered by DbDisconnect, so this stage
                // has to run after it.
                IPriravoAssociation assoc = RC.Get<IPriravoAssociation>();
                // With a non-empty AviabaseCode, an ALO counts if its Ter.ter1 equals SubjectCode
                // or its alo_bzo shares the code's first two characters; for example, code "4710"
                // matches alo_bzo values beginning "47". Without a code, only SubjectCode is
                // compared. Any match sets HasAviaBase to true.
                if (!string.IsNullOrEmpty(assoc.AviabaseCode))
                    assoc.HasAviaBase = RC.GetContext<YasenOldEntities>().GetList<ALO>(queryable => queryable.Where(x => x.Ter.ter1 == assoc.SubjectCode || x.alo_bzo.Substring(0, 2) == assoc.AviabaseCode.Substring(0, 2))).Any();
                else
                    assoc.HasAviaBase = RC.GetContext<YasenOldEntities>().GetList<ALO>(queryable => queryable.Where(x => x.Ter.ter1 == assoc.SubjectCode)).Any();
                progress = 100;
                return new ScreenInitStruct { Result = true };
            }
            catch (UIException e)
            {
                return new ScreenInitStruct { ErrorMessage = e.UIMessage, Result = false };
            }
            catch (Exception e)
            {
                // The generic message is returned whether or not an ILog is registered to record
                // the exception.
                if (RC.IsRegistered<Torsalin.Interfaces.Logging.ILog>())
                    RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e, true);
                return new ScreenInitStruct { ErrorMessage = "Ошибка соединения с сервером.", Result = false };
            }
        }
        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }
        public int Progress { get { return progress; } }
        public bool IsPostAuthentication { get { return true; } }
        public void SettingsLinkClick(IAuthenticationForm form) { }
    }
}
