/*
 * Owns the VLC player control and the playback flow around it. It initializes the process-wide VLC
 * context from the VideoLib folder, starts and stops media, optionally adds the streaming option
 * from TranslationSettings, and remembers the last file or location in VlcManagerSettings.
 * BeforeMediaStop and BeforeMediaPlay fire ahead of those actions, MediaBaseOpening carries the
 * media and whether playback was requested, and MediaBaseParsedChanged forwards parse
 * notifications. WPF Image controls can be bound to the control's VideoSource, and removing the
 * last one stops playback.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using Torsalin.ReferenceCollector;
using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Medias;
using Vlc.DotNet.Forms;
using Vlc.DotNet.Wpf;
using System;
using Torsalin.Exceptions;

namespace Torsalin.VlcPlayer
{
    public class VlcVideoManager : IDisposable
    {
        #region Свойства

        public IVlcControl VlcControl { get; set; }

        public VlcManagerSettings VlcManagerSettings { get; set; }

        /// <summary>
        /// Set by Play; it is true only when the translation option was added to the most recently
        /// started media.
        /// </summary>
        public bool IsVideoTranslating { get; set; }

        #region Реализация событий

        public event VlcEventHandler<MediaBase, int> MediaBaseParsedChanged;

        public event Action<MediaBase, bool> MediaBaseOpening;

        public event Action BeforeMediaStop;

        public event Action BeforeMediaPlay;

        #endregion

        /// <summary>
        /// Не останавливать воспроизведение при выходе из видео режима
        /// </summary>
        public bool NoStopVideo { get; set; }

        #endregion

        #region Конструктор

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="vlcControlType">Тип контрола видеоплеера</param>
        public VlcVideoManager(VlcControlType vlcControlType)
        {
            // App replaces this default through an object initializer right after construction.
            VlcManagerSettings = new VlcManagerSettings();

            // The VLC context is process-wide, so it is configured only once. Both paths are
            // relative to the current working directory, which must contain VideoLib with the
            // native libraries and a plugins subfolder.
            if (!VlcContext.IsInitialized)
            {
                if (!Directory.Exists("VideoLib")) { throw new Exceptions.UIException("В корне приложения отсутствует папка VideoLib."); }
                VlcContext.LibVlcDllsPath = "VideoLib";
                VlcContext.LibVlcPluginsPath = @"VideoLib\plugins";
                VlcContext.StartupOptions.IgnoreConfig = true;
                // IgnoreConfig makes VLC skip its own saved configuration, and this option stops
                // it from overlaying the media title on the picture.
                VlcContext.StartupOptions.AddOption("--no-video-title-show");

                VlcContext.Initialize();
            }


            // Only the WPF type creates a control here; for any other type, VlcControl stays null
            // unless it is assigned through its public setter.
            if (vlcControlType == VlcControlType.WPF)
            {
                VlcControl = new Vlc.DotNet.Wpf.VlcControl();
            }

            OutPutControls = new List<Image>();
        }

        #endregion

        #region Управление отображением видеопотока

        /// <summary>
        /// Добавить Image контрол для отображения видеопотока
        /// </summary>
        /// <param name="control"></param>
        public void AddOutputImageControl(Image control)
        {
            // Duplicate controls are ignored. If binding to VlcControl's VideoSource throws, the
            // exception is swallowed and the control is not tracked.
            if (!OutPutControls.Contains(control))
            {
                try
                {
                    Binding bind = new Binding("VideoSource");
                    bind.Source = VlcControl;
                    BindingOperations.SetBinding(control, Image.SourceProperty, bind);
                    OutPutControls.Add(control);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Удалить Image контрол для отображения видеопотока
        /// </summary>
        /// <param name="control"></param>
        public void RemoveOutputImageControl(Image control)
        {
            if (OutPutControls.Contains(control))
            {
                OutPutControls.Remove(control);

                BindingOperations.ClearBinding(control, Image.SourceProperty);
                control.Source = null;
            }

            // This check runs even when the control was not tracked, so a removal with nothing
            // bound still stops playback.
            if (OutPutControls.Count == 0)
            {
                Stop();
                if (VlcControl is Vlc.DotNet.Wpf.VlcControl)
                {
                    (VlcControl as Vlc.DotNet.Wpf.VlcControl).VideoSource = null;
                }
            }
        }

        /// <summary>
        /// Транслировать текущий файл с указанными настройками
        /// </summary>
        public void TranslateCurrent()
        {
            // Replays the current media with needTranslate true, so the Mrl option is added even
            // when AutoTranslating is off; with no current media, Play falls back to the
            // remembered source.
            Play(VlcControl.Media, true);
        }

        #endregion

        #region Управление плеером

        /// <summary>
        /// Начать воспроизведение файла
        /// </summary>
        /// <param name="mediaBase"></param>
        /// <param name="needTranslate"></param>
        public void Play(MediaBase mediaBase, bool needTranslate = false)
        {
            // LoadLastMedia(true) calls back into Play with a non-null media, or does nothing when
            // no remembered source is valid.
            if (mediaBase is null)
            {
                LoadLastMedia(true);
                return;
            }
            // Order matters to listeners: BeforeMediaStop fires inside Stop, then BeforeMediaPlay,
            // both before the new media is built.
            Stop();

            OnBeforeMediaPlay();

            MediaBase localMedia;
            // A fresh media object is built from the path or location, so options added to an
            // earlier object, such as a previous :sout string, are not carried over. Every
            // non-PathMedia is handled as LocationMedia.
            if (mediaBase is PathMedia)
            {
                localMedia = new PathMedia((mediaBase as PathMedia).Path);
                if (!File.Exists((localMedia as PathMedia).Path))
                {
                    throw new UIException("Файл отсутствует.");
                }

                // Only one of LastPath and LastLocation is kept set, and LoadLastMedia tries
                // LastLocation first.
                VlcManagerSettings.LastPath = (localMedia as PathMedia).Path;
                VlcManagerSettings.LastLocation = null;
            }
            else
            {
                localMedia = new LocationMedia((mediaBase as LocationMedia).Location);
                VlcManagerSettings.LastLocation = (localMedia as LocationMedia).Location;
                VlcManagerSettings.LastPath = null;
            }

            IsVideoTranslating = false;
            if (VlcManagerSettings.TranslationSettings.AutoTranslating | needTranslate)
            {
                // Mrl is read once here, so a file destination gets its timestamped name at this
                // moment.
                localMedia.AddOption(VlcManagerSettings.TranslationSettings.Mrl);
                IsVideoTranslating = true;
            }

            VlcControl.Media = localMedia;
            // The parse handler is attached to the media now held by the control, so its
            // notifications reach MediaBaseParsedChanged.
            VlcControl.Media.ParsedChanged += MediaParsedChanged;

            // Play itself only assigns the media; true marks a play request, as opposed to the
            // false sent by LoadLastMedia(false).
            OnMediaBaseOpening(localMedia, true);
        }

        private void MediaParsedChanged(MediaBase sender, VlcEventArgs<int> e)
        {
            OnMediaBaseParsedChanged(sender, e);
        }

        private void OnBeforeMediaStop()
        {
            var LocBeforeMediaStop = BeforeMediaStop;
            LocBeforeMediaStop?.Invoke();
        }

        private void OnBeforeMediaPlay()
        {
            var LocBeforeMediaPlay = BeforeMediaPlay;
            LocBeforeMediaPlay?.Invoke();
        }

        /// <summary>
        /// Поставить воспроизведение на паузу
        /// </summary>
        public void Pause()
        {
            VlcControl.Pause();
        }

        /// <summary>
        /// Остановить воспроизведение
        /// </summary>
        public void Stop()
        {
            OnBeforeMediaStop();
            VlcControl.Stop();
        }

        /// <summary>
        /// Оповестить подписавшихся, что стала доступна информация об открываемом видеопотоке
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMediaBaseParsedChanged(MediaBase sender, VlcEventArgs<int> e)
        {
            var localMediaBaseParsedChanged = MediaBaseParsedChanged;
            localMediaBaseParsedChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Оповестить подписавшихся, что открывается видеопоток
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        public void OnMediaBaseOpening(MediaBase arg1, bool arg2)
        {
            var LocMediaBaseOpening = MediaBaseOpening;
            LocMediaBaseOpening?.Invoke(arg1, arg2);
        }

        /// <summary>
        /// Загрузить последний открываемый источник
        /// </summary>
        /// <param name="play"></param>
        public void LoadLastMedia(bool play)
        {
            MediaBase media;
            // A location wins over a path, and a path is used only if the file still exists;
            // otherwise nothing is raised or played.
            if (!string.IsNullOrEmpty(VlcManagerSettings.LastLocation))
            {
                media = new LocationMedia(VlcManagerSettings.LastLocation);
            }
            else if (!string.IsNullOrEmpty(VlcManagerSettings.LastPath) && File.Exists(VlcManagerSettings.LastPath))
            {
                media = new PathMedia(VlcManagerSettings.LastPath);
            }
            else
            {
                return;
            }
            if (play)
            {
                Play(media);
            }
            else
            {
                OnMediaBaseOpening(media, false);
            }
        }

        #endregion

        #region Реализация IDispose

        private List<Image> OutPutControls;
        private bool _disposed;

        /// <summary>
        /// Освободить все внешние и внутренние комнонты
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls no-ops. Only a WinForms control is disposed
        /// explicitly, and CloseAll then shuts the process-wide VLC context.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    NoStopVideo = false;
                    if (VlcControl is Vlc.DotNet.Forms.VlcControl)
                    {
                        ((IDisposable)VlcControl).Dispose();
                    }
                    VlcContext.CloseAll();

                }

                _disposed = true;
            }
        }

        #endregion
    }
}
