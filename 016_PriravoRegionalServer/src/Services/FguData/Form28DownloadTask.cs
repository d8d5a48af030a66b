/*
 * Handles a form 28 download request by widening its territory id into a code, then starting three
 * background downloads for the request's year and that code, and returning a response at once. The
 * downloads run on pool threads and are not awaited, so the response is built before any of them
 * finishes and carries no result from them. A download's failure is logged only from its own
 * continuation.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Torsalin.Common.Extensions;
using Torsalin.Server.Services.Processing.MessageDriven;
using Priravo.Common.Model;
using Data.Galretia.Client;
using Torsalin.Server;
using System.Data.Entity.Infrastructure;
using Priravo.Regional.Server.Services.Messenger;

namespace Priravo.Regional.Server.Services.FguData
{
    [Guid("f89d0b86-c591-4cd5-9615-e51e92ccdf07")]
    sealed class Form28DownloadTask : MessageDrivenTask, IDisposable
    {
        /// <summary>
        /// Set by the first Dispose(bool) call; later calls skip the guarded block.
        /// </summary>
        bool disposed = false;

        public Form28DownloadTask() : base()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }
                disposed = true;
            }
            base.Dispose(true);
        }

        protected override Object ProcessRequest(Object request)
        {
            // Получаем контекст данных
            YasenClient Context = YasenClient.Instance;

            // Получаем запрос
            Form28DownloadRequest form28DownloadRequest = (Form28DownloadRequest)request;

            // Формируем ответ
            Form28DownloadResponse form28DownloadResponse = new Form28DownloadResponse(m_Response);

            string terCod;
                
            // Pads short territory ids with zeros according to their length. A two-character id
            // "12" becomes "12000000000", a five-character id gains seven zeros and an
            // eight-character id gains two. Any other length is used as given.
            switch (form28DownloadRequest.TerId.Length)
            {
                case 2:
                    terCod = form28DownloadRequest.TerId + "000000000";
                    break;
                case 5:
                    terCod = form28DownloadRequest.TerId + "0000000";
                    break;
                case 8:
                    terCod = form28DownloadRequest.TerId + "00";
                    break;
                default:
                    terCod = form28DownloadRequest.TerId;
                    break;
            }
            
            MessageDrivenTask.Log("terCod="+terCod);

            try
            {

                // Each Task.Run only schedules its work, so the three downloads may run in any
                // order and at the same time, all reading the same year and terCod.
                Task.Run(() => { Priravo.Regional.Server.Services.FguData.Fs08DownloadTask.Get28DownloadData(form28DownloadRequest.YearId, terCod); }).ContinueWith(
                    t =>
                    {
                        // IsFaulted holds only when the download threw; a completed or cancelled
                        // task logs nothing.
                        if (t.IsFaulted)
                        {
                            it_os.tasks.Server.Utils.Logs.Log("Fs08DownloadTask.Get28DownloadData", t);
                        }
                    });

                Task.Run(() => { Priravo.Regional.Server.Services.FguData.Fs08DownloadTask.Get29DownloadData(form28DownloadRequest.YearId, terCod); }).ContinueWith(
                    t =>
                    {
                        if (t.IsFaulted)
                        {
                            it_os.tasks.Server.Utils.Logs.Log("Fs08DownloadTask.Get29DownloadData", t);
                        }
                    });

                Task.Run(() => { Priravo.Regional.Server.Services.FguData.Fs08DownloadTask.Get30DownloadData(form28DownloadRequest.YearId, terCod); }).ContinueWith(
                    t =>
                    {
                        if (t.IsFaulted)
                        {
                            it_os.tasks.Server.Utils.Logs.Log("Fs08DownloadTask.Get30DownloadData", t);
                        }
                    });
            }
            catch (DataException ex)
            {
                // Database errors go through ProcessDbEntityValidationException before the message
                // is set. Only errors raised while starting the tasks reach either handler, never
                // those thrown inside the downloads.
                ProcessDbEntityValidationException(ex);
                form28DownloadResponse.Message = $"Возникла ошибка при получении данных ф.28{Environment.NewLine}{ex.Message}";
                return form28DownloadResponse;
            }
            catch (Exception ex)
            {
                form28DownloadResponse.Message = $"Возникла ошибка при получении данных ф.28{Environment.NewLine}{ex.Message}";
                return form28DownloadResponse;
            }

            // On success this method sets no Message.
            return form28DownloadResponse;
        }
    }
}
