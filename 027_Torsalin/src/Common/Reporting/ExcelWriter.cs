/*
 * Nested helper types for the ExcelWriter partial class, all of them plain holders with no logic
 * beyond one derived value each. DataContainer wraps one of two row sources, and the two filler
 * classes pair an Action<Cell, object> with what a caller needs to pick a value for that cell.
 * IteratedTemplate and CellExpression keep mutable settings for a template region and the
 * expressions keyed inside it, and nothing here checks those settings against each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using Path = System.IO.Path;

namespace Torsalin.Common.Reporting
{
	public partial class ExcelWriter : IExcelWriter, IDisposable
	{
		/// <summary>
		/// Which constructor runs fixes useDataTable for the object's lifetime, since the field is
		/// readonly; the fields of the other source stay null.
		/// </summary>
		private class DataContainer
		{
			private readonly DataTable dataTable;
			private readonly IList dataList;
			private readonly IList dataFields;
			private readonly bool useDataTable;

			public DataContainer(DataTable dataTable)
			{
				this.dataTable = dataTable;
				useDataTable = true;
			}

			public DataContainer(IList dataList, IList dataFields)
			{
				this.dataList = dataList;
				this.dataFields = dataFields;
				useDataTable = false;
			}

			public DataTable DataTable
			{
				get { return dataTable; }
			}

			public IList DataList
			{
				get { return dataList; }
			}

			public IList DataFields
			{
				get { return dataFields; }
			}

			public int RowCount
			{
				get
				{
					// Counts rows of whichever source was supplied: a DataTable holding 3 rows
					// gives 3, and a list of 5 items gives 5. A null source passed to the
					// constructor makes this getter throw NullReferenceException.
					return UseDataTable ? dataTable.Rows.Count : dataList.Count;
				}
			}

			public bool UseDataTable
			{
				get { return useDataTable; }
			}
		}

		/// <summary>
		/// Fields are public and typed object, so a caller reading PropInfo or PropName must cast
		/// them back to PropertyInfo and string.
		/// </summary>
		private class ObjectListCellFiller
		{
			public object PropName;
			public object PropInfo;
			/// <summary>
			/// Takes the target cell and the value to write into it.
			/// </summary>
			public Action<Cell, object> Do;

			public ObjectListCellFiller(PropertyInfo propInfo, Action<Cell, object> method, string propName)
			{
				PropInfo = propInfo;
				Do = method;
				PropName = propName;
			}
		}

		private class DataTableCellFiller
		{
			/// <summary>
			/// Unlike the object-list filler, only the write action is kept, so any column lookup
			/// has to happen outside this class.
			/// </summary>
			public Action<Cell, object> Do;

			public DataTableCellFiller(Action<Cell, object> method)
			{
				Do = method;
			}
		}

		/// <summary>
		/// Bounds are stored as given: rows as ints, columns as strings, and nothing checks that a
		/// begin value precedes its end value.
		/// </summary>
		private class IteratedTemplate
		{
			private string currentPrefix;
			private int rowBeginCopy;
			private int rowEndCopy;
			private string columnBeginCopy;
			private string columnEndCopy;
			private int rowBeginIterate;
			private int iterateRowsCount;
			private IList<int> groupResultRows;
			private IList<int> totalResultRows;
			/// <summary>
			/// Keyed by string; Dictionary rejects a duplicate key on Add and overwrites it through
			/// the indexer.
			/// </summary>
			private Dictionary<string, CellExpression> expressions;
			private Type elementType;
			private Type groupElementType;
			private Type groupType;

			public string Prefix
			{
				get { return currentPrefix; }
				set { currentPrefix = value; }
			}

			public int RowBeginCopy
			{
				get { return rowBeginCopy; }
				set { rowBeginCopy = value; }
			}

			public int RowEndCopy
			{
				get { return rowEndCopy; }
				set { rowEndCopy = value; }
			}

			public string ColumnBeginCopy
			{
				get { return columnBeginCopy; }
				set { columnBeginCopy = value; }
			}

			public string ColumnEndCopy
			{
				get { return columnEndCopy; }
				set { columnEndCopy = value; }
			}

			public int RowBeginIterate
			{
				get { return rowBeginIterate; }
				set { rowBeginIterate = value; }
			}

			public int IterateRowsCount
			{
				get { return iterateRowsCount; }
				set { iterateRowsCount = value; }
			}

			public IList<int> GroupResultRows
			{
				get { return groupResultRows; }
				set { groupResultRows = value; }
			}

			public IList<int> TotalResultRows
			{
				get { return totalResultRows; }
				set { totalResultRows = value; }
			}

			public Dictionary<string, CellExpression> Expressions
			{
				get { return expressions; }
				set { expressions = value; }
			}

			public Type ElementType
			{
				get { return elementType; }
				set { elementType = value; }
			}

			public Type GroupElementType
			{
				get { return groupElementType; }
				set { groupElementType = value; }
			}

			public Type GroupType
			{
				get { return groupType; }
				set { groupType = value; }
			}

			/// <summary>
			/// Depends only on GroupType; a GroupElementType set while GroupType is null still
			/// gives false.
			/// </summary>
			public bool NeedCopyGroups
			{
				get { return GroupType != null; }
			}
		}

		/// <summary>
		/// Expression and CompiledExpression are set independently, so assigning a new Expression
		/// leaves any earlier delegate in place until a caller replaces it.
		/// </summary>
		private class CellExpression
		{
			private string expressionIdent;
			private LambdaExpression expression;
			private Delegate compiledExpression;

			private string dynamicColumnCellText;
			/// <summary>
			/// The two flags are separate booleans with no rule tying them together, so both can be
			/// true at once.
			/// </summary>
			private bool isDynamicColumnHeader;
			private bool isDynamicColumnValue;

			public string ExpressionIdent
			{
				get { return expressionIdent; }
				set { expressionIdent = value; }
			}

			public LambdaExpression Expression
			{
				get { return expression; }
				set { expression = value; }
			}

			public Delegate CompiledExpression
			{
				get { return compiledExpression; }
				set { compiledExpression = value; }
			}

			public string DynamicColumnCellText
			{
				get { return dynamicColumnCellText; }
				set { dynamicColumnCellText = value; }
			}

			public bool IsDynamicColumnHeader
			{
				get { return isDynamicColumnHeader; }
				set { isDynamicColumnHeader = value; }
			}

			public bool IsDynamicColumnValue
			{
				get { return isDynamicColumnValue; }
				set { isDynamicColumnValue = value; }
			}
		}
	}
}
