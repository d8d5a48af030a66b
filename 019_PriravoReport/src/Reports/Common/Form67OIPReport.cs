/*
 * Supplies a report generator whose title and description are fixed Russian strings and whose
 * Execute returns null whatever arguments it gets.
 */
using Priravo.Calculation;
using Data.Galretia.Model;
using Torsalin.Common.Reporting;
using System.Collections.Generic;
using System.Windows;
using Torsalin.UI.WPF;
using System.Collections.Generic;


namespace Priravo.Report.Reports.Common
{
	public class Form67OIPReport : IReportGenerator
	{
        /// <summary>
        /// The args dictionary is never read, so an empty dictionary or null also yields null.
        /// </summary>
        public string Execute(Dictionary<string, object> args)
        {
            return null;
        }

        /// <summary>
        /// A constant text that is the same for every instance.
        /// </summary>
        public string Title
		{
			get { return "Форма 67-ОИП"; }
		}


        public string Description
		{
			get { return "Информация о не введённых в эксплуатацию стройках, объектах производственного назначения, жилых домах, об инвестициях в основной капитал и об основных фондах хозяйствующих субъектов за отчётный период."; }
		}
    }
}
