using System;
using System.Data.Common;
using SysIO = System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;


using Priravo.Common.Interfaces;
//using Torsalin.ClientCommand.DataBinding; // declared nowhere, nothing here uses it
//using Torsalin.Common.GeoData; // declared nowhere, nothing here uses it
//using Torsalin.Common.Parameters; // declared nowhere, nothing here uses it
using Torsalin.Common.Reporting;
using Torsalin.Common.Security;
//using Torsalin.Common.Metadata; // declared nowhere, nothing here uses it
using Torsalin.Common;
//using Torsalin.Common.Dialog; // declared nowhere, nothing here uses it
//using Torsalin.Common.Localization; // declared nowhere, nothing here uses it
//using Torsalin.Common.Forms; // declared nowhere, nothing here uses it
//using Torsalin.Common.DataExcel; // declared nowhere, nothing here uses it
//using Torsalin.Common.Tasks; // declared nowhere, nothing here uses it
using Torsalin.MetaData.Interfaces;

//using Priravo.Client; // declared nowhere, nothing here uses it
using Priravo.Common;
//using Priravo.Common.Dictionaries; // declared nowhere, nothing here uses it
//using Priravo.Common.Reporting; // declared nowhere, nothing here uses it
//using Priravo.Common.Dialog; // declared nowhere, nothing here uses it
//using Priravo.Common.Services; // declared nowhere, nothing here uses it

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
