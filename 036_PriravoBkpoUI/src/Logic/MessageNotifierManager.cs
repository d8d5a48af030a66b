/*
 * Receives entity monitor notifications and turns them into on-screen alerts and messenger
 * traffic. Incoming DataMessage collections are filtered by message type, configured port,
 * registration text and a settings flag. Matching messages have their paired C_Message record
 * looked up, which is then shown as a pinned balloon on the UI dispatcher. AdjustmentNotification
 * collections are rewrapped one by one as EntityMessage objects and sent through Messenger. Fires
 * objects take a separate path that can forward an AdjustmentEvent and start a looping sound
 * through a single SoundPlayer field, which Dispose clears.
 */
using System;
using Data.Galretia.Model.Old;
using System.Collections.Generic;
using System.Deployment.Internal;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using Priravo.Bkpo.UI.Services;
using Priravo.Client;
using Priravo.ViewModels;
using Priravo.ViewModels.TableViewModel;
using Priravo.Common.Messaging;
using Torsalin.Common.Notification;
using Xceed.Wpf.DataGrid.Printing;
using Torsalin.Common.Querying;
using System.Linq;
using Priravo.ViewModels.GisFormViewModel;
using Xceed.Wpf.DataGrid;
using Torsalin.Common.Modularity;
using Torsalin.Server.Client;
using Data.Common.Client;
using Torsalin.UI.Adjustment;
using Torsalin.UI.Common;
using Torsalin.UI.Media;
using Priravo.Common.Model;


namespace Priravo.Bkpo.UI.Logic
{
    /// <summary>
    /// Subscribes to two entity monitor streams through the two Notify overloads; both loop over
    /// the collection, so an empty collection does nothing.
    /// </summary>
    public class MessageNotifierManager :
        IEntityMonitorSubscriber<DataMessage>,
        IDisposable,
        IEntityMonitorSubscriber<AdjustmentNotification>
    {
        #region Поля
        /// <summary>
        /// Player for the fire sound; PlaySound stops the previous one before replacing it, so this
        /// field drives at most one loop at a time.
        /// </summary>
        private SoundPlayer mFile;
        private LinkAdjustmentModel linkAdjustmentInfo;
        private bool soundNowPlay;
        /// <summary>
        /// Fire whose IDAuto the card and abonent-form helpers open; it must be set before either
        /// helper is called.
        /// </summary>
        private Fires selectedFire;
        /// <summary>
        /// Guards Dispose so the release step runs only once.
        /// </summary>
        private bool disposed = false;
        #endregion

        #region Методы

        /// <summary>
        /// Показывается всплывающее окно о вызове связи
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<DataMessage> entities)
        {
            // Each message runs through the filters below in order; failing any filter skips only
            // that message, not the rest of the collection.
            foreach (var message in entities)
            {
                // Показываем только связь, остальное идет через факты
                if (message.Type != Messages.MessMessage) continue;

                // Если отделение, то не показываем
                if (MapsConfig.Port > 5300) continue;
                // Если пришло новое сообщение о регистрации
                if (message.Text.Contains(YasenMessages.AbonConnectMessageText) || message.Addition.Contains(YasenMessages.AbonConnectMessageAddition)) continue;

                // Paired holds the key of the linked C_Message; Find yields null when no row has
                // that key, which the next check handles.
                var mess = DBManager.YasenContext.C_Message.Find(message.Paired.ToInt());
                
                if (mess == null) continue;
                // This setting suppresses the balloon itself, not just a sound.
                if (MapsConfig.DisableSoundNewMessages) continue;
                // Passes the record's abonent and its RasshOtvet text; a null abonent gives the
                // unknown-abonent text.
                ShowMessageBalloon(mess.C_Abonent,mess.RasshOtvet);
            }
        }

        /// <summary>
        /// Парсим полученные данные
        /// </summary>
        /// <param name="obj"></param>
        private void ParseDataObject(object obj)
        {
            // Only Fires objects are handled; any other object is ignored.
            if (obj is Fires)
            {
                var fire = obj as Fires;
                // Если режим Fires, то синхронизируем с залом
                if (linkAdjustmentInfo.LinkAdjustmentIsEnabled)
                {
                    // The AdjustmentEvent is sent before any sound decision, so syncing happens
                    // even when the sound is later skipped.
                    Messenger.Send(new AdjustmentEvent(fire), null);
                }

                if (!MapsConfig.DisableSoundNewFires)
                {
                    // An open EventsMap window whose IsComing is true makes the method return
                    // without sound.
                    var line = Application.Current.Windows.OfType<EventsMap>().FirstOrDefault();
                    
                    if (line != null && line.IsComing)
                    {
                        return;
                    }
                    bool soundNowPlay;
                    // When the period setting converts to true, sound depends on whether the fire
                    // falls within the alarm period; otherwise sound is always wanted.
                    if (MapsConfig.FireAlarmsPeriodType.ToBoolean())
                    {
                        soundNowPlay = FireFacade.IsDateInFactAlarmsPeriod(fire);
                    }
                    else
                    {
                        soundNowPlay = true;                        
                    }

                    // Even with soundNowPlay true, a FireAlarmsPeriodType of "4" skips PlaySound.
                    if (soundNowPlay && MapsConfig.FireAlarmsPeriodType != "4") PlaySound();
                    
                }
            }
        }

        /// <summary>
        /// Всплывающее окно о получении вызова Связи(при Сообщении о связи)
        /// </summary>
        public void ShowMessageBalloon(C_Abonent abonent, string message)
        {
            var logImage = new Image { Style = Application.Current.TryFindResource("Log") as Style };
            // Building and showing the balloon is queued on the UI dispatcher, so the method
            // returns before it appears, and any failure inside is logged rather than thrown to
            // the caller.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    var title = Textes.YasenMessageCall.GetClean();
                    var balloon = new Balloon
                    {
                        Width = 300,
                        Height = 500,
                        MaxHeight = 100,
                        MaxWidth = 300,
                        Title = title,
                        Color = AppBrushes.BalloonMessageCall,
                        Icon = logImage
                    };
    
                    string text = "";
                    
                    if (abonent != null)
                    {
                        // With an abonent the text has three lines: the header, the abonent
                        // string, then the message.
                        text = "└─Вихід на зв'язок: \r\n" + abonent.StringAbonent + "\r\n" + message;                            
                    }
                    else
                    {                        
                        // Without an abonent the message argument is not shown.
                        text = "└─Вызов связи от неизвестного абонента\r\n";
                    }
                    
                    // The same text goes into both Content and Text.
                    balloon.Content = text;
                    balloon.Text = text;
                    balloon.Show();
                    balloon.IsPinned = true;

                    // A second Show on the projection form happens only when both projection flags
                    // are on; otherwise the first Show is the only one.
                    if (linkAdjustmentInfo.LinkProjectionIsEnabled)
                    {
                        if (linkAdjustmentInfo.LinkProjectionMessageEnabled)
                        {
                            balloon.Show(linkAdjustmentInfo.ProjectionForm);
                        }
                    }

                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }));
        }

        /// <summary>
        /// Всплывающее окно о новом пожаре
        /// </summary>
        /// <param name="fire"></param>
        public void ShowFireBalloon(Data.Galretia.Model.Old.Fires fire)
        {
            // A null fire shows nothing and queues no work.
            if (fire == null) return;
            var fireCaption = "";

            // View type "1" selects the detailed caption here and the longer text below; every
            // other value uses the short form.
            if (MapsConfig.FileFactsViewType == "1")
            {
                fireCaption = Textes.YasenMessageNewFactDetailed;
            }
            else
            {
                fireCaption = Textes.YasenMessageNewFact;
            }

            var logImage = new Image { Style = Application.Current.TryFindResource("Fire") as Style };


            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    var balloon = new Balloon
                    {
                        Width = 300,
                        Height = 500,
                        MaxHeight = 100,
                        MaxWidth = 300,
                        Title = fireCaption,
                        Color = AppBrushes.BalloonNewFact,
                        Icon = logImage,
                    };

                    //Отображаем пожар на дополнительном экране для фактов
                    string text = "";
                    if (MapsConfig.FileFactsViewType == "1")
                    {
                        // Detailed text joins the phone, event type description and address with
                        // semicolons, then the station code and fire number with a dot, e.g.
                        // phone;description;address;code.num.
                        text = "└─" + fire.FindPhone() + ";" + fire.C_EventType.Description + ";" + fire.RAddress + ";" + fire.C_StationUnit.Code + "." + fire.Num;
                    }
                    else
                    {
                        // The short form has only the phone and the address.
                        text = "└─" + fire.FindPhone() + ";" + fire.RAddress;
                    }
                    balloon.Content = text;
                    balloon.Text = text;
                    balloon.Show();
                    balloon.IsPinned = true;

                   // Unlike the message balloon, when projection is off this one is shown again on
                   // the main view. When projection is on but fact projection is off, no second
                   // Show happens.
                   if (linkAdjustmentInfo.LinkProjectionIsEnabled)
                    {
                        if (linkAdjustmentInfo.LinkProjectionFactEnabled)
                        {
                            balloon.Show(linkAdjustmentInfo.ProjectionForm);
                        }
                    }
                   else
                   {
                        balloon.Show(GlobalViewModel.Instance.MainView); 
                   }
                } 
                catch (Exception ex)
                {                    
                    Logger.Error(ex);
                }

            }));

        }
        

        private  void ShowFireCard()
        {
            // Opens the phone file for the selected fire's IDAuto through the global view model.
            GlobalViewModel.Instance.ShowPhoneFileForComing(selectedFire.IDAuto);
        }
        private  void ShowAbonentForm()
        {
            // Opens the number book for the same IDAuto.
            GlobalViewModel.Instance.ShowBookNumbersForComings(selectedFire.IDAuto);
        }

        /// <summary>
        /// Воспроизводим звук
        /// </summary>
        private void PlaySound()
        {
            // Either setting stops the sound before any file is touched.
            if (MapsConfig.DisableFireEventSoundView) return;
            if (!MapsConfig.FireEventSoundEnabled) return;

            try
            {

                // The configured file name is resolved under a Sounds folder; if that file does
                // not exist, nothing plays and the old player keeps its state.
                var filePath = Gs.GetFullPath(Path.Combine("Sounds", MapsConfig.FireEventSoundFilename));
                if (File.Exists(filePath))
                {
                    // Stopping the previous player first keeps two loops from overlapping.
                    if (mFile != null) mFile.Stop();
                    mFile = new SoundPlayer(filePath);

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // PlayLooping repeats until Stop is called, which in this class
                            // happens only when the next PlaySound replaces the player.
                            mFile.PlayLooping();
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e);
                        }
                    }));
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Связь с залом при отобреражени связки Факты и Абоненты
        /// </summary>
        public void Notify(EntityMonitorEvent monitorEvent, ICollection<AdjustmentNotification> entities)
        {
            // Each notification becomes its own EntityMessage. Its change type is converted to an
            // entity event, the notification itself is the payload, and the cause is marked as
            // sent from the dispatcher station.
            foreach (var adjustment in entities)
            {
                var message = new EntityMessage(adjustment.EntityChangesType.ToEntityEvent(),
                    Textes.AdjustmentSendToAbonent,
                    AdjustmentEntityMessageSubjectTypes.Adjustment,
                    adjustment,
                    AdjustmentEntityMessageCauseTypes.SendFromDispatcherStation, false);

                Messenger.Send(message, DesktopMessengerTokens.None);
            }          
        }
        #endregion

        #region IDisposable Methods

        public void Dispose()
        {
            // Later calls do nothing because the disposed flag is already set.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Releasing here only drops the player reference.
                if (disposing)
                {
                    // Закрыть ресурсы
                    mFile = null;
                }

                // Set whatever the disposing value, so a second call skips everything.
                disposed = true;
            }
        }
        #endregion
    }

}
