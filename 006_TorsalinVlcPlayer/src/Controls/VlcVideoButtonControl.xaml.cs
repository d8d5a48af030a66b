/*
 * Provides the player's button panel. It wires a VLC control, which is either the Windows Forms or
 * the WPF one, to sliders, a mute checkbox and status texts. AttachVlc stores the control, replays
 * the current media state into the UI, subscribes to control and manager events and starts a 500
 * ms polling timer. DetachVlc undoes the same steps, so the two must be called in pairs. Playback
 * commands go through the registered VlcVideoManager. Handlers may run off the UI thread, so each
 * one marshals its UI work through a Dispatcher. The myPositionChanging flag, set while the user
 * drags the position slider, decides whether player position flows into the slider or the other
 * way round.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Microsoft.Win32;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Medias;
using Vlc.DotNet.Forms;
using Vlc.DotNet.Wpf;
using VlcControl = Vlc.DotNet.Forms.VlcControl;

namespace Torsalin.VlcPlayer.Controls
{
    /// <summary>
    /// Interaction logic for VlcVideoButtonControl.xaml
    /// </summary>
    public partial class VlcVideoButtonControl : UserControl
    {
        #region Fields

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handlers it
        /// feeds use Dispatcher.Invoke.
        /// </summary>
        private Timer durationTimer;

        private IVlcControl myVlcControl;

        /// <summary>
        /// True between mouse-down and mouse-up on the position slider. While it is set, player
        /// position updates are ignored and slider moves are pushed to the player.
        /// </summary>
        private bool myPositionChanging;

        /// <summary>
        /// Owner for the message boxes and dialogs this panel opens. It is set by the hosting page.
        /// </summary>
        public Window ParentWindow { get; set; }

        #endregion

        #region methods

        public VlcVideoButtonControl()
        {
            InitializeComponent();
        }

        public void AttachVlc(IVlcControl vlcControl)
        {
            myVlcControl = vlcControl;

            // The manager's translation settings become the DataContext of translateCtr. Missing
            // settings throw before any event is subscribed or the timer is started.
            var vlcVideoManager = ReferenceCollector.RC.Get<VlcVideoManager>();
            if (vlcVideoManager != null)
            {
                var settings =
                    vlcVideoManager.VlcManagerSettings.TranslationSettings;

                if (settings == null)
                    throw new UIException("Ошибка чтения настроек трансляции.");

                this.translateCtr.DataContext = settings;
            }

            // When a media is already loaded, for example when the panel is attached again, the
            // opening and parsed handlers are replayed to fill the name, duration, volume and mute
            // fields. The e argument is passed as null because the parsed handler never reads it.
            if (myVlcControl.Media != null)
            {
                VlcVideoButtonControlMediaBaseOpening(myVlcControl.Media, true);
                VlcVideoButtonControlMediaBaseParsedChanged(myVlcControl.Media, null);

                //that need for when control reattached fro show settings window.
                if (myVlcControl.IsPlaying)
                    MyVlcControlPlaying(myVlcControl, null);
            }

            if (myVlcControl is Vlc.DotNet.Wpf.VlcControl)
                (myVlcControl as Vlc.DotNet.Wpf.VlcControl).VideoProperties.Scale = 2f;

            myVlcControl.Stopped += MyVlcControlStopped;
            myVlcControl.Playing += MyVlcControlPlaying;

            // These four manager subscriptions must match the four removals in DetachVlc, or a
            // detached panel would keep receiving events.
            ReferenceCollector.RC.Get<VlcVideoManager>().MediaBaseParsedChanged +=
                VlcVideoButtonControlMediaBaseParsedChanged;
            ReferenceCollector.RC.Get<VlcVideoManager>().MediaBaseOpening += VlcVideoButtonControlMediaBaseOpening;
            ReferenceCollector.RC.Get<VlcVideoManager>().BeforeMediaPlay += VlcVideoButtonControl_BeforeMediaPlay;
            ReferenceCollector.RC.Get<VlcVideoManager>().BeforeMediaStop += VlcVideoButtonControl_BeforeMediaStop;

            // Polls every 500 ms. Each tick pushes the current Position and Time through the same
            // handlers a change event would use.
            this.durationTimer = new Timer(500);
            durationTimer.Elapsed += durationTimer_Elapsed;
            durationTimer.Start();
        }

        /// <summary>
        /// Subscribed in AttachVlc and removed in DetachVlc. It has no body.
        /// </summary>
        private void VlcVideoButtonControl_BeforeMediaStop()
        {
        }

        private void VlcVideoButtonControl_BeforeMediaPlay()
        {
        }

        /// <summary>
        /// The event args are built from the control's current values, so every tick refreshes the
        /// slider and the time text.
        /// </summary>
        private void durationTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            VlcControlOnPositionChanged(myVlcControl, new VlcEventArgs<float>(myVlcControl.Position));
            VlcControlOnTimeChanged(myVlcControl, new VlcEventArgs<TimeSpan>(myVlcControl.Time));
        }

        /// <summary>
        /// Reverses AttachVlc. The timer is disposed, and a later AttachVlc creates a new one.
        /// </summary>
        public void DetachVlc()
        {
            this.translateCtr.DataContext = null;

            myVlcControl.Stopped -= MyVlcControlStopped;
            myVlcControl.Playing -= MyVlcControlPlaying;

            ReferenceCollector.RC.Get<VlcVideoManager>().MediaBaseParsedChanged -=
                VlcVideoButtonControlMediaBaseParsedChanged;
            ReferenceCollector.RC.Get<VlcVideoManager>().MediaBaseOpening -= VlcVideoButtonControlMediaBaseOpening;
            ReferenceCollector.RC.Get<VlcVideoManager>().BeforeMediaPlay -= VlcVideoButtonControl_BeforeMediaPlay;
            ReferenceCollector.RC.Get<VlcVideoManager>().BeforeMediaStop -= VlcVideoButtonControl_BeforeMediaStop;

            durationTimer.Dispose();
        }

        private void MyVlcControlStopped(IVlcControl sender, VlcEventArgs<EventArgs> e)
        {
            // Setting the slider to 0 also raises SliderValueChanged, which rewrites the time text
            // from the control's Position. Only the WPF control gets VideoSource set to null.
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                this.sliderPosition.Value = 0;

                if (myVlcControl is Vlc.DotNet.Wpf.VlcControl)
                {
                    (myVlcControl as Vlc.DotNet.Wpf.VlcControl).VideoSource = null;
                } //Clear last video frame

                // Stopping ends any translation, so the manager flag and its indicator are cleared
                // together.
                ReferenceCollector.RC.Get<VlcVideoManager>().IsVideoTranslating = false;
                this.txtTranslateIndication.Visibility = Visibility.Hidden;
            }));
        }

        /// <summary>
        /// Fills the duration and audio state once the media is parsed. Both control types are
        /// checked because each exposes AudioProperties on its own class. Position seeking is
        /// enabled only if the control reports the media as seekable.
        /// </summary>
        void VlcVideoButtonControlMediaBaseParsedChanged(Vlc.DotNet.Core.Medias.MediaBase sender, VlcEventArgs<int> e)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                // Shows the duration as "Duration: hh:mm:ss". Once playback runs, the timer
                // replaces it with the "current / total" form.
                this.txtDuration.Text = string.Format("Duration: {0:00}:{1:00}:{2:00}", myVlcControl.Media.Duration.Hours, myVlcControl.Media.Duration.Minutes, myVlcControl.Media.Duration.Seconds);

                if (myVlcControl is VlcControl)
                {
                    this.sliderVolume.Value = (myVlcControl as VlcControl).AudioProperties.Volume;
                    this.chkMute.IsChecked = (myVlcControl as VlcControl).AudioProperties.IsMute;
                }
                if (myVlcControl is Vlc.DotNet.Wpf.VlcControl)
                {
                    this.sliderVolume.Value = (myVlcControl as Vlc.DotNet.Wpf.VlcControl).AudioProperties.Volume;
                    this.chkMute.IsChecked = (myVlcControl as Vlc.DotNet.Wpf.VlcControl).AudioProperties.IsMute;
                }

                this.sliderPosition.IsEnabled = myVlcControl.IsSeekable;

            }));
        }

        /// <summary>
        /// Shows the path of a PathMedia or the location of a LocationMedia. Any other media type
        /// leaves the input name unchanged. The waiting text shown here stays until the playing
        /// handler hides it.
        /// </summary>
        private void VlcVideoButtonControlMediaBaseOpening(MediaBase obj, bool needWaiting)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                if (obj is PathMedia)
                {
                    this.txtInputName.Text = (obj as PathMedia).Path;
                }
                if (obj is LocationMedia)
                {
                    this.txtInputName.Text = (obj as LocationMedia).Location;
                }

                if (needWaiting)
                    this.txtWaiting.Visibility = Visibility.Visible;
            }));
        }

        void MyVlcControlPlaying(IVlcControl sender, VlcEventArgs<EventArgs> e)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                // The translation indicator appears only if the manager flag is already set when
                // playback starts.
                if (ReferenceCollector.RC.Get<VlcVideoManager>().IsVideoTranslating)
                    this.txtTranslateIndication.Visibility = Visibility.Visible;

                this.txtWaiting.Visibility = Visibility.Hidden;
            }));
        }

        private void ButtonPlayClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A click while playing does nothing. A paused control resumes directly. Otherwise
                // the manager is asked to play the control's current media.
                if (myVlcControl.IsPlaying)
                {
                    return;
                }

                if (myVlcControl.IsPaused)
                {
                    myVlcControl.Play();
                }
                else
                {
                    ReferenceCollector.RC.Get<VlcVideoManager>().Play(myVlcControl.Media, false);
                }
            }
            catch (UIException ex)
            {
                MessageBox.Show(this.ParentWindow, ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(this.ParentWindow, "Нераспознанная ошибка.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void ButtonPauseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pause and stop have no UIException branch, so any exception is logged and shown
                // with the generic text.
                ReferenceCollector.RC.Get<VlcVideoManager>().Pause();
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(this.ParentWindow, "Нераспознанная ошибка.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }


        private void ButtonStopClick(object sender, RoutedEventArgs e)
        {
            try
            {
                ReferenceCollector.RC.Get<VlcVideoManager>().Stop();
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(this.ParentWindow, "Нераспознанная ошибка.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void ButtonOpenClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new OpenFileDialog
                          {
                              Title = "Open media file for playback",
                              FileName = "Media File",
                              Filter = "All files |*.*"
                          };
                if (dlg.ShowDialog() != true)
                {
                    return;
                }

                // The chosen file goes to the manager as a PathMedia. A cancelled dialog returns
                // before anything is played.
                ReferenceCollector.RC.Get<VlcVideoManager>().Play(new PathMedia(dlg.FileName), false);
            }
            catch (UIException ex)
            {
                MessageBox.Show(this.ParentWindow, ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(this.ParentWindow, "Нераспознанная ошибка.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void ButtonOpenWebClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var openWebForm = new OpenWebForm()
                                  {
                                      Owner = this.ParentWindow
                                  };

                if(openWebForm.ShowDialog()!=true)
                    return;

                var vlcManager = ReferenceCollector.RC.Get<VlcVideoManager>();
                // The address is read from VlcManagerSettings.LastLocation after the dialog
                // closes, not from the form itself.
                vlcManager.Play(new LocationMedia(vlcManager.VlcManagerSettings.LastLocation), false);
            }
            catch (UIException ex)
            {
                MessageBox.Show(this.ParentWindow, ex.UIMessage, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            catch (Exception ex)
            {
                ReferenceCollector.RC.Get<ILog>().Error(ex, true);
                MessageBox.Show(this.ParentWindow, "Нераспознанная ошибка.", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void SliderVolumeValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The null check covers value changes made before AttachVlc has stored a control.
            // Convert.ToInt32 rounds half to even, so 50.5 becomes 50 and 51.5 becomes 52.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if(myVlcControl == null)
                    return;

                if (myVlcControl is VlcControl)
                {
                    (myVlcControl as VlcControl).AudioProperties.Volume = Convert.ToInt32(sliderVolume.Value);
                }
                else
                    if (myVlcControl is Vlc.DotNet.Wpf.VlcControl)
                    {
                        (myVlcControl as Vlc.DotNet.Wpf.VlcControl).AudioProperties.Volume = Convert.ToInt32(sliderVolume.Value);
                    }

            }));
        }

        private void CheckboxMuteCheckedChanged(object sender, RoutedEventArgs e)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                if (myVlcControl != null)
                {
                    // Mute is applied only when the matching control type exposes AudioProperties.
                    // A null IsChecked counts as unmuted.
                    if (myVlcControl is VlcControl && (myVlcControl as VlcControl).AudioProperties != null)
                    {
                        (myVlcControl as VlcControl).AudioProperties.IsMute = (chkMute.IsChecked == true);
                    }
                    else
                        if (myVlcControl is Vlc.DotNet.Wpf.VlcControl && (myVlcControl as Vlc.DotNet.Wpf.VlcControl).AudioProperties != null)
                        {
                            (myVlcControl as Vlc.DotNet.Wpf.VlcControl).AudioProperties.IsMute = (chkMute.IsChecked == true);
                        }
                }
            }));
        }

        void VlcControlOnPositionChanged(IVlcControl sender, VlcEventArgs<float> e)
        {
            // The check runs before dispatching, so timer ticks during a drag do not move the
            // slider away from the user's pointer.
            if (myPositionChanging)
                return;

            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                this.sliderPosition.Value = e.Data;
            }));
        }

        /// <summary>
        /// Writes "current / total" using the hours, minutes and seconds components. For example, a
        /// time of 1 min 5 s on a 90 min media gives "00:01:05 / 01:30:00". Nothing is written
        /// while no media is loaded.
        /// </summary>
        void VlcControlOnTimeChanged(IVlcControl sender, VlcEventArgs<TimeSpan> e)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                if (myVlcControl.Media != null)
                {
                    TimeSpan duration = myVlcControl.Media.Duration;
                    this.txtDuration.Text = string.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", e.Data.Hours,
                                                          e.Data.Minutes, e.Data.Seconds, duration.Hours,
                                                          duration.Minutes, duration.Seconds);
                }
            }));
        }

        private void SliderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                // Stopping the timer as well as setting the flag keeps polling from writing the
                // slider or the time text during the drag.
                myPositionChanging = true;
                this.durationTimer.Stop();
            }));
        }

        private void SliderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                // The final slider value is applied before polling resumes, so the first tick
                // already reads the new position.
                myVlcControl.Position = (float)sliderPosition.Value;
                this.durationTimer.Start();
                myPositionChanging = false;
            }));
        }

        /// <summary>
        /// Raised both by user drags and by the timer setting the slider. Only during a drag is the
        /// value written back to the player.
        /// </summary>
        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.Parent.Dispatcher.Invoke(new Action(() =>
            {
                if (myPositionChanging)
                {
                    myVlcControl.Position = (float)e.NewValue;
                }

                // Position is used as a fraction of the duration. For example, a duration of 2 h
                // (7,200,000 ms) at Position 0.25 gives 1,800,000 ms and the text "00:30:00 /
                // 02:00:00". With no media the duration is zero, so the text shows zeros.
                var duration = myVlcControl.Media == null ? TimeSpan.Zero : myVlcControl.Media.Duration;
                var time = TimeSpan.FromMilliseconds(duration.TotalMilliseconds * myVlcControl.Position);
                this.txtDuration.Text = string.Format("{0:00}:{1:00}:{2:00} / {3:00}:{4:00}:{5:00}", time.Hours,
                                                      time.Minutes, time.Seconds, duration.Hours, duration.Minutes,
                                                      duration.Seconds);
            }));
        }

        #endregion
    }
}
