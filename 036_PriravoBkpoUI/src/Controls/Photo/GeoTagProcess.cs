using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Threading;

using Priravo.Common;
using Data.Gis.Model;
using Data.Galretia.Model.Old;
using Data.Galretia.Client;
using Data.Gis.Model.BaseObject;

using Gis = Data.Gis.Model;
using Yasen = Data.Galretia.Model.Old;

namespace Priravo.Bkpo.UI.Controls.Photo
{
    public sealed partial class GeoTagProcess : IDisposable, INotifyPropertyChanged
    {
        #region Свойства

        /// <summary>
        /// Текущее количество геометок.
        /// </summary>
        private int currentNumberGeoTagPhoto;
        /// <summary>
        /// Количество отток которым добавлена геометка.
        /// </summary>
        private int countGeoTagedPhoto;
        /// <summary>
        /// Комментарии.
        /// </summary>
        private string comment;
        /// <summary>
        /// Имена файлов отток для привязки.
        /// </summary>
        private List<string> fileNames;
        /// <summary>
        /// Имя папки назначения.
        /// </summary>
        private string saveFolderName;
        /// <summary>
        /// Поправка времени.
        /// </summary>
        private TimeSpan creationPhotoTimeShift;
        /// <summary>
        /// Допустимый интервал.
        /// </summary>
        private int permissibleInterval;
        /// <summary>
        /// Автор.
        /// </summary>
        private string author;
        /// <summary>
        /// Маркировать фотографии
        /// </summary>
        private bool labelPhoto;
        /// <summary>
        /// Действие по окончанию привязки.
        /// </summary>
        private Action<GeoTagProcess> onFinishMehod;
        /// <summary>
        /// Участок съемки.
        /// </summary>
        private string totalDestFolder;

        #endregion

        #region Public - свойства.

        /// <summary>
        /// Действие по окончанию привязки.
        /// </summary>
        public Action<GeoTagProcess> OnFinishMehod
        {
            get => onFinishMehod;
            set => onFinishMehod = value;
        }
        /// <summary>
        /// Количество геометок к добавлению.
        /// </summary>
        public int AllGeoTagPhoto => fileNames?.Count ?? 0;
        /// <summary>
        /// Текущее количество геометок.
        /// </summary>
        public int CurrentNumberGeoTagPhoto
        {
            get => currentNumberGeoTagPhoto;
            // The setter is private so that only this class moves the progress, and each change
            // raises PropertyChanged for bound views.
            private set
            {
                currentNumberGeoTagPhoto = value;

                NotifyPropertyChanged(nameof(CurrentNumberGeoTagPhoto));
            }
        }
        /// <summary>
        /// Количество отток которым добавлена геометка.
        /// </summary>
        public int CountGeoTagedPhoto
        {
            get => countGeoTagedPhoto;
            private set
            {
                countGeoTagedPhoto = value;
                NotifyPropertyChanged(nameof(CountGeoTagedPhoto));
            }
        }
        /// <summary>
        /// Комментарии.
        /// </summary>
        public string Comment
        {
            get => comment;
            private set
            {
                comment = value;
                NotifyPropertyChanged(nameof(Comment));
            }
        }
        /// <summary>
        /// Участок папки для сохранения.
        /// </summary>
        public string TotalDestDirectory
        {
            get => totalDestFolder;
            set => totalDestFolder = value;
        }
        /// <summary>
        /// Трек полёта, по точкам которого ставятся геометки.
        /// </summary>
        public GPSTrack Track { get; set; }
        #endregion
        #region Public - конструктор и методы.
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="fileNames">Имена файлов отток для привязки.</param>
        /// <param name="saveFolderName">Имя папки назначения.</param>
        /// <param name="creationPhotoTimeShift">Поправка времени.</param>
        /// <param name="permissibleInterval">Допустимый интервал.</param>
        /// <param name="author">Автор съемки.</param>
        /// <param name="labelPhoto">Маркировать фотографии</param>
        /// <param name="onFinishMehod">Действие по окончанию привязки.</param>
        public GeoTagProcess(List<string> fileNames, string saveFolderName, TimeSpan creationPhotoTimeShift,
                             int permissibleInterval, string author, bool labelPhoto, Action<GeoTagProcess> onFinishMehod)
        {
            this.fileNames = fileNames;
            this.saveFolderName = saveFolderName;
            this.creationPhotoTimeShift = creationPhotoTimeShift;
            this.permissibleInterval = permissibleInterval;
            this.author = author;
            this.labelPhoto = labelPhoto;
            this.onFinishMehod = onFinishMehod;
        }
        #endregion
        #region INotifyPropertyChanged
        /// <summary>
        /// Событие изменения свойства. 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Метод уведомления об изменении свойства.
        /// </summary>
        /// <param name="info"></param>
        public void NotifyPropertyChanged(string info)
        {
            // PropertyChanged is null when nobody is subscribed; the check avoids a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region Dispose
        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // There is no finalizer here, so this call only skips finalization that might come
            // from elsewhere.
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // Dispose may run more than once; after the first call nothing else is done.
            if (this.disposed)
                return;

            if (disposing)
            {
                //managed-ресурсы освобождает данный класс.
                if (this.workerThread != null && this.workerThread.IsAlive)
                    this.stopEvent.Set();
            }

            this.disposed = true;
        }
        #endregion
        #region Worker Thread
        bool workingFlag = false;
        Thread workerThread;
        ManualResetEvent stopEvent;
        AutoResetEvent updateEvent;
        bool disposed;
        /// <summary>
        /// Запуск привязки.
        /// </summary>
        public void Start()
        {
            // A repeat call is ignored only while workingFlag is true; otherwise each call creates
            // new events and a new thread, replacing the references to the previous ones.
            if (this.workingFlag == true)
                return;

            // The events are created here and not in the constructor, so Stop and Dispose only
            // touch them after Start has run.
            stopEvent = new ManualResetEvent(false);
            updateEvent = new AutoResetEvent(false);

            workerThread = new Thread(WorkerThreadProc);
            // A background thread does not keep the process alive, so closing the application ends
            // an unfinished run.
            workerThread.IsBackground = true;
            workerThread.Start();
        }
        /// <summary>
        /// Привязка: каждой фотографии ставится место ближайшей по времени точки трека
        /// (не дальше допустимого интервала), фотография сохраняется в папку назначения.
        /// </summary>
        private void WorkerThreadProc()
        {
            workingFlag = true;
            try
            {
                List<GPSPoint> points;
                lock (Track.LockObject)
                    points = Track.TrackPoints.Values.ToList();
                string destFolder = System.IO.Path.Combine(saveFolderName, totalDestFolder ?? string.Empty);
                System.IO.Directory.CreateDirectory(destFolder);

                foreach (string fileName in fileNames)
                {
                    if (stopEvent.WaitOne(0))
                        break;
                    Comment = System.IO.Path.GetFileName(fileName);
                    using (var photo = new ImageProperty(fileName))
                    {
                        DateTime photoTime = photo.DateCreaton + creationPhotoTimeShift;
                        GPSPoint nearest = points.OrderBy(p => Math.Abs((p.DateTime - photoTime).Ticks)).FirstOrDefault();
                        if (nearest != null && Math.Abs((nearest.DateTime - photoTime).TotalSeconds) <= permissibleInterval)
                        {
                            photo.Latitude = nearest.Latitude;
                            photo.Longitude = nearest.Longitude;
                            photo.Author = author;
                            if (photo.SaveImageProperties(false, labelPhoto, System.IO.Path.Combine(destFolder, photo.Name)))
                                CountGeoTagedPhoto++;
                        }
                    }
                    CurrentNumberGeoTagPhoto++;
                }
            }
            finally
            {
                workingFlag = false;
                onFinishMehod?.Invoke(this);
            }
        }
        /// <summary>
        /// Остановка привязки.
        /// </summary>
        /// <param name="waitTimeout">Время ожидания.</param>
        public void Stop(int waitTimeout)
        {
            if (this.workerThread == null)
                return;

            if (workerThread.IsAlive)
            {
                // The stop event is manual-reset, so once set it stays signalled for every later
                // check by the worker until it is closed.
                stopEvent.Set();

                // Join returns false when the worker has not finished within waitTimeout
                // milliseconds; that result decides whether the thread is aborted.
                bool needKilll = !workerThread.Join(waitTimeout);

                if (needKilll)
                {
                    // Abort raises ThreadAbortException inside the worker, and the unbounded Join
                    // after it waits until the thread has really ended.
                    workerThread.Abort();
                    workerThread.Join();
                }

                // The events are closed only when the worker was still alive; if it had already
                // finished, they stay open.
                stopEvent.Close();
                updateEvent.Close();
            }
        }
        #endregion
    }
}
