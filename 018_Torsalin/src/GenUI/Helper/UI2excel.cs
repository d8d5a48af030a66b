/*
 * Maps grid command names to handler calls. GeneralMethodsContainer.Execute reads the command's
 * Name and passes the selection, the grid's ObjectDefinition and the grid itself to the matching
 * private handler. UI2excel exposes grid and item-list export entry points that take a command, a
 * selection, a configuration and a callback.
 */
using Torsalin.GenUI.Controls;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration.UI;
using Torsalin.MetaData.Interfaces;
using Torsalin.Server.Management;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Torsalin.GenUI.Helper
{
	public class UI2excel
	{
		public void GridExport(IClientMethod actionInfo, IList selectedObjects, IConfiguration controlConfig, Action<IList, bool> callBack, object sender)
		{

		}

		public void ItemListExport(IClientMethod actionInfo, IList selectedObjects, IConfiguration controlConfig, Action<IList, bool> callBack, object sender)
		{
		}
	}

	public static class GeneralMethodsContainer
	{
		public static void Execute(IClientMethod actionInfo, IList selectedObjects, GenUIGrid gridControl)
		{
			// The match is an exact, case-sensitive string comparison. cmSearch and cmClose are
			// accepted but call nothing, and any other name falls through the switch without
			// effect or exception.
			switch (actionInfo.Name)
			{
				case "cmAdd":
					Add(actionInfo, selectedObjects, gridControl.ObjectDefinition, gridControl);
					break;

				case "cmEdit":
					Edit(actionInfo, selectedObjects, gridControl.ObjectDefinition, gridControl);
					break;

				case "cmDelete":
					// Delete is the only handler that takes a client-context argument, and this
					// path always passes null for it.
					Delete(actionInfo, selectedObjects, gridControl.ObjectDefinition, null, gridControl);
					break;

				case "cmSearch":
					break;

				case "cmClose":
					break;

				case "cmRights":
					Rights(actionInfo, selectedObjects, gridControl.ObjectDefinition, gridControl);
					break;
			}
		}

		private static void Add(object method, object objects, object dod, object control)
		{
		}

		private static void Edit(object method, object objects, object dod, object control)
		{
		}

		private static void Delete(object method, object objects, object dod, object clientContext, object control)
		{
		}

		private static void Rights(object method, object objects, object dod, object control)
		{
		}

		private static IGenUICard GetCard(object dod, object method, object control)
		{
			return null;
		}
	}
}
