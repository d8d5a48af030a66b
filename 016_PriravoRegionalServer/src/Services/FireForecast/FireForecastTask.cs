/*
 * Downloads meteorological data for a date range: it fills a FireDownloadMsg with the dates and
 * the stored user info, runs Process, then disposes the message. Progress is reported as 0 before
 * the download and 100 after it. ProcessRequest returns null for every Commands value.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;

using Torsalin.Common.Environment;

using Torsalin.Server.Services.Processing.MessageDriven;

using Priravo.Common.Model;


namespace Priravo.Regional.Server.Services.FireForecast
{
    [Guid("DA51AFEF-CBD9-493F-A175-682D82BE8EC5")]
    public sealed class FireForecastTask : MessageDrivenTask
    {

        /// <summary>
        /// Passed unchanged to each download message as its UserInfo.
        /// </summary>
        private UserInfo userInfo;

        public FireForecastTask()
        {

        }

        protected override object ProcessRequest(object request)
        {

            switch ((Commands)request)
            {
                case Commands.None:
                    break;
                default:
                    break;
            }
            return null;
        }

        private void StartDownloadMeteo(DateTime beginDate, DateTime endDate)
        {
            int progress = 0;

            UpdateProgeress(progress);

            // The using block disposes the message even when Process throws. In that case, the
            // later progress update to 100 is skipped.
            using (FireDownloadMsg fireDownload = new FireDownloadMsg())
            {
                fireDownload.Begindate = beginDate;
                fireDownload.Enddate = endDate;
                fireDownload.UserInfo = userInfo;

                fireDownload.Process();
            }

            UpdateProgeress(100);
        }

        private void UpdateProgeress(int progress)
        {
        }
    }
}
