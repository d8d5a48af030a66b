/*
 * Hides the create menu of lookup parts whose binding in the editor definition disables creation,
 * and offers filter helpers that turn a checkbox state or a combo id into query input.
 * SetPartVisibility receives the page's part holders and its editor definition, and matches each
 * holder of a lookup type to a definition part by id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Torsalin.Common;
using Torsalin.Common.Querying.Filters;
using Torsalin.GenUI.Helper;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Configuration.Editor;
using Torsalin.Security;
using Microsoft.Win32;

using Process = System.Diagnostics.Process;
using Torsalin.Server.Management;
using Xceed.Wpf.DataGrid;




namespace Torsalin.GenUI.Controls
{
	public class EditorPageSpecialManager : IEditorPageSpecialManager
	{
		/// <summary>
		/// To all RFP control in EditorPage
		///     (ControlType == ControlType.Lookup) ||
		///     (ControlType == ControlType.LookupEditable) ||
		///     (ControlType == ControlType.LookupSearch)
		/// sets the visibility of CREATE menu button accordingly to
		///     LookupBinding.DisableCreate
		/// </summary>
		public void SetPartVisibility(List<IPartHolder> parts, EditorDefinition editorDefinition)
		{
			var c = parts.Where(p => p is LookupControlPart || p is LookupEditableControlPart
					|| p is LookupControlPart || p is LookupEditableControlPart
					|| p is HierarchicalLookupControlPart || p is HierarchicalComboControlPart);
			foreach (var part in c)
			{
				// Parts with no matching definition, or that are not LookupControlPart, are skipped.
				var lookupBindingPart = editorDefinition.Parts.FirstOrDefault(p => p.Id == part.Part.Id) as LookupControlPart;
				// The menu is hidden only when the matched definition part has a binding with
				// DisableCreate set and the holder itself is a LookupControlPart; Hidden keeps the
				// menu's layout space.
				if (lookupBindingPart?.Binding != null && lookupBindingPart.Binding.DisableCreate && part is LookupControlPart lookupPart)
				{
					lookupPart.lMenu.Visibility = Visibility.Hidden;
				}
			}
		}
	}

	public static partial class FilterHelper
	{
		public static void GenerateCheckBoxCondition(CheckBox box, out FilterCondition condition, out object[] values)
		{
			// Checked gives Equal to true, unchecked gives NotEqual to true, and indeterminate
			// gives IsNull with no values; the box stays three-state only while it is
			// indeterminate.
			condition = box.IsChecked == null ? FilterCondition.IsNull : (box.IsChecked == true ? FilterCondition.Equal : FilterCondition.NotEqual);
			Type propertyType = typeof(bool);
			values = box.IsChecked == null ? (new object[]{}) : new object[] { ConvertEnteredString("true", ref propertyType) };
			box.IsThreeState = box.IsChecked == null;
		}

		/// <summary>
		/// A negative integer id such as -1 maps to IsNull; zero, positive integers and any
		/// non-integer value pass through unchanged.
		/// </summary>
		public static object ComboIdToQueryId(object id)
		{
			if (id is int i)
				if (i < 0)
					return FilterCondition.IsNull;
				else
					return i;

			return id;
		}
	}
}
