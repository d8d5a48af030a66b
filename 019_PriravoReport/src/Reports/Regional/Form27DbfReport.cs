using System;
using System.Data.Common;
using SysIO = System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;


using Priravo.Common.Interfaces;
using Torsalin.ClientCommand.DataBinding;
using Torsalin.Common.GeoData;
using Torsalin.Common.Parameters;
using Torsalin.Common.Reporting;
using Torsalin.Common.Security;
using Torsalin.Common.Metadata;
using Torsalin.Common;
using Torsalin.Common.Dialog;
using Torsalin.Common.Localization;
using Torsalin.Common.Forms;
using Torsalin.Common.DataExcel;
using Torsalin.Common.Tasks;
using Torsalin.MetaData.Interfaces;

using Priravo.Client;
using Priravo.Common;
using Priravo.Common.Dictionaries;
using Priravo.Common.Reporting;
using Priravo.Common.Dialog;
using Priravo.Common.Services;

using Torsalin.UI.WPF.Common;

using System.Linq.Expressions;


namespace Priravo.Report.Reports.Regional
{
    /// <summary>
    /// Report generator for the monthly database export of one summary line.
    /// </summary>
    public class Form27DbfReport : IReportGenerator
    {
        /// <summary>
        /// As written, this always returns null and ignores args, including a null or empty
        /// dictionary.
        /// </summary>
        public string Execute(Dictionary<string, object> args)
        {
            string result = null;
            return result;
        }

        public void ViewDBF(IClientMethod actionInfo, System.Collections.IList selectedObjects, IConfiguration controlConfig, Action<System.Collections.IList, bool> callBack, object control)
        {
        }


        /// <summary>
        /// This currently returns null for any year and month, with no range check on either.
        /// </summary>
        private string getFileName(int year, int month)
        {
            return null;
        }

        /// <summary>
        /// Both Title and Description always return null here.
        /// </summary>
        public string Title
        {
            get { return null; }
        }

        public string Description
        {
            get { return null; }
        }
    }
}
