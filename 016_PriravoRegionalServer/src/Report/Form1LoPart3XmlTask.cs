using System;
using Data.FormLo.Model.Models;
using DateTime = System.DateTime;

namespace Priravo.Regional.Server.Report
{
    /// <summary>
    /// Builds part 3 of the Form1Lo periodic reporting form as XML, running through the
    /// message-driven reporting base class.
    /// </summary>
    public class Form1LoPart3XmlTask : Torsalin.Server.Services.Reporting.MessageDrivenBaseReport
    {
        #region properties

        #endregion

        #region constructor

        public Form1LoPart3XmlTask()
            : base()
        {

        }

        #endregion

        #region public methods

        public override void GenerateReport()
        {

        }

        #endregion
    }
}
