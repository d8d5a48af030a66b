/*
 * Sets up messaging and the map for the start-up screen, reading values registered by other
 * stages: "LinkingDisabled", the IPriravoAssociation and the YasenOldEntities context. A
 * ClientCreator is registered in every case, but the linking client and the two message processes
 * only when linking is not disabled. The rest runs either way: HaveMobileAbonents is set, the map
 * drawer is registered and, for a non-mobile branch with mobile abonents, so is a
 * NavigationController. The dispatcher given to the constructor is passed on to the message
 * process and the map drawer.
 */
using Priravo.Client.Interfaces;
using Priravo.Client.Linking;
using Priravo.Client.Logic;
using Priravo.Client.Model;
using Priravo.Common.Interfaces;
using Data.Galretia.Model;
using Data.Galretia.Model.Old;
using Torsalin.Environment;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.UI.Authentication;
using Torsalin.UI.StartClient;
using System;
using System.Linq;
using System.Windows.Threading;

namespace Priravo.Client.Initialization
{
    /// <summary>
    /// Start-up stage that connects to the messaging service when linking is enabled and finds out
    /// whether the abonent prefix has mobile abonents; registers the map drawer (IMapDrawer) for
    /// those abonents.
    /// </summary>
    public class LinkingInitialization : IScreenInitialization
    {
        int progress;
        Dispatcher disp;

        public string Name { get { return "Настройка системы связи..."; } }


        public LinkingInitialization(Dispatcher dispatcher)
        {
            disp = dispatcher;
        }

        public ScreenInitStruct Execute(IAuthenticationForm form)
        {
            try
            {
                progress = 10;
                PathManager pManager = RC.GetUnsafe<IPathManager>() as PathManager;
                if (pManager == null)
                {
                    throw new UIException("Ошибка работы с менеджером путей, обратитесь к разработчику.");
                }

                Torsalin.Interfaces.WCF.IClientCreator creator = new Torsalin.WCF.ClientCreator();
                RC.Register<Torsalin.Interfaces.WCF.IClientCreator>(creator);
                progress = 30;
                IPriravoAssociation assoc = RC.Get<IPriravoAssociation>();
                if (!RC.Get<bool>("LinkingDisabled"))
                {
                    string uri = pManager.GetPath("uriLinking");
                    var userId = RC.Get<Torsalin.Interfaces.Environment.IUser>().Id;

                    // The linking client is created with the current user's Id as a string.
                    RC.Register<ILinkingClient>(new WcfLinkingClient<ILinkingService, LinkingServiceClient>(uri, userId.ToString()));
                    progress = 60;
                    var proc = new ClientPriravoMessageProcess(YasenVersionType.NewPriravo, disp);
                    RC.Register<IClientPriravoMessageProcess>(proc);
                    proc.ConnectIAS();
                    proc.Subscribe();

                    ClientTrackingMessageProcess proc2 = new ClientTrackingMessageProcess();
                    RC.Register<ClientTrackingMessageProcess>(proc2);
                    // Only a branch that is not mobile subscribes the tracking process; a mobile
                    // one registers it without subscribing.
                    if (!assoc.IsMobile)
                        proc2.Subscribe();

                }
                // Abonents are grouped by the first two characters of the number; for example,
                // AbonentNumber "5312" gives "53". A mobile abonent is one whose cVip starts with
                // that prefix and whose group has bMoving set.
                string partAbVip = assoc.AbonentNumber.Substring(0, 2);
                assoc.HaveMobileAbonents = RC.GetContext<YasenOldEntities>().GetListExt<C_Abonent, string>(q => q.Where(x => x.cVip.StartsWith(partAbVip) && x.C_AbonentGroup != null && x.C_AbonentGroup.bMoving == true).Select(y => y.id)).Count > 0;
                // The map drawer the screens take from RC: the abonents of the same prefix, the
                // branch's own abonent (by its number) as the local one.
                var abonents = RC.GetContext<YasenOldEntities>().GetList<C_Abonent>(q => q.Include("C_AbonentGroup").Where(x => x.cVip.StartsWith(partAbVip)));
                // A number with no exact cVip match gives the drawer a null local abonent and
                // leaves every prefix abonent in the list; a match is removed from that list.
                var local = abonents.FirstOrDefault(x => x.cVip == assoc.AbonentNumber);
                RC.Register<IMapDrawer>(new MapDrawer(disp, abonents.Where(x => x != local).Select(x => new DrawAbonent(x)).ToList(), local == null ? null : new DrawAbonent(local)));
                // A branch receiving its mobile abonents' tracking draws their fixes on the navigation map.
                if (!assoc.IsMobile && assoc.HaveMobileAbonents && !RC.IsRegistered<NavigationController>())
                    RC.Register(new NavigationController());
                progress = 100;
            }
            catch (UIException e)
            {
                return new ScreenInitStruct { ErrorMessage = e.UIMessage, Result = false };
            }
            catch (Exception e)
            {
                RC.Get<Torsalin.Interfaces.Logging.ILog>().Error(e,true);
                return new ScreenInitStruct { Result = false, ErrorMessage = "Ошибка при настройке системы связи." };
            }
            return new ScreenInitStruct { Result = true };
        }

        public ScreenInitStruct TryRepair(IAuthenticationForm form)
        {
            return Execute(form);
        }

        public int Progress { get { return progress; } }

        public bool IsPostAuthentication { get { return false; } }
        public void SettingsLinkClick(IAuthenticationForm form){}
    }
}
