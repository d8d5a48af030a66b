/*
 * Holds the configuration of one list as a DataContract-serializable object: its name, read-only
 * flag, edited object, editor name, data source and seven typed collections. The collections are
 * exposed by reference, so callers fill them in place. GetChildElements flattens those collections
 * into one sequence of IConfiguration, which is how a walker of the configuration tree reaches
 * this list's parts.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Configuration;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.Part
{
	/// <summary>
	/// Конфигурация списка
	/// </summary>
	[DataContract]
	public class ItemListDefinition : IConfiguration

	{
		/// <summary>
		/// Scalar defaults: name and editorName start empty, while dod and dataSource start null;
		/// nothing in this class checks them before use.
		/// </summary>
		string name = "";
		bool readOnly = false;
		ObjectDefinition dod = null;
		string editorName = "";
		DataSourceDefinition dataSource = null;
		/// <summary>
		/// Each collection starts empty, so a freshly constructed instance can be enumerated by
		/// GetChildElements without null checks. A DataContract deserializer does not run these
		/// initializers and assigns the lists through the private setters instead.
		/// </summary>
		private List<ReferenceDefinition> references = new List<ReferenceDefinition>();
		private List<ConfigItemDefinition> columns = new List<ConfigItemDefinition>();
		private List<ActionDefinition> actions = new List<ActionDefinition>();
		private List<FilterDefinition> filters = new List<FilterDefinition>();
		private List<ConfigItemDefinition> sortColumns = new List<ConfigItemDefinition>();
		private List<ConfigItemDefinition> groupColumns = new List<ConfigItemDefinition>();
		private List<ConfigItemDefinition> statColumns = new List<ConfigItemDefinition>();

		/// <summary>
		/// Конструктор
		/// </summary>
		public ItemListDefinition() { }

		/// <summary>
		/// Наименование
		/// </summary>
		[DataMember]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}


		/// <summary>
		/// Признак "Только для чтения"
		/// </summary>
		[DataMember]
		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				readOnly = value;
			}
		}

		/// <summary>
		/// Описание редактируемого объекта
		/// </summary>
		[DataMember]
		public ObjectDefinition Dod
		{
			get
			{
				return dod;
			}
			set
			{
				dod = value;
			}
		}

		/// <summary>
		/// Выполняемая команда
		/// </summary>
		[DataMember]
		public string EditorName
		{
			get
			{
				return editorName;
			}
			set
			{
				editorName = value;
			}
		}

		/// <summary>
		/// Источник данных
		/// </summary>
		[DataMember]
		public DataSourceDefinition DataSource
		{
			get { return dataSource; }
			set { dataSource = value; }
		}

		/// <summary>
		/// Непосредственно редактируемые колонки
		/// </summary>
		[DataMember]
		public List<ReferenceDefinition> References
		{
			get
			{
				return references;
			}
			// The private setter lets the serializer replace the list while other code can only
			// change its contents.
			private set
			{
				references = value;
			}
		}

		/// <summary>
		/// Отображаемые колонки
		/// </summary>
		[DataMember]
		public List<ConfigItemDefinition> Columns
		{
			get
			{
				return columns;
			}
			private set
			{
				columns = value;
			}
		}

		/// <summary>
		/// Доступные действия
		/// </summary>
		[DataMember]
		public List<ActionDefinition> Actions
		{
			get
			{
				return actions;
			}
			private set
			{
				actions = value;
			}
		}

		/// <summary>
		/// Доступные фильтры
		/// </summary>
		[DataMember]
		public List<FilterDefinition> Filters
		{
			get
			{
				return filters;
			}
			private set
			{
				filters = value;
			}
		}

		/// <summary>
		/// Доступные колонки для сортировки
		/// </summary>
		[DataMember]
		public List<ConfigItemDefinition> SortColumns
		{
			get
			{
				return sortColumns;
			}
			private set
			{
				sortColumns = value;
			}
		}

		/// <summary>
		/// Доступные колонки для группирования
		/// </summary>
		[DataMember]
		public List<ConfigItemDefinition> GroupColumns
		{
			get
			{
				return groupColumns;
			}
			private set
			{
				groupColumns = value;
			}
		}

		/// <summary>
		/// Доступные колонки для статистики
		/// </summary>
		[DataMember]
		public List<ConfigItemDefinition> StatColumns
		{
			get
			{
				return statColumns;
			}
			private set
			{
				statColumns = value;
			}
		}
		/// <summary>
		/// Runs lazily: each list is read when enumeration reaches it, so items added beforehand
		/// are included. Changing a list during enumeration makes the List enumerator throw. The
		/// order is fixed: references, columns, actions, filters, then sort, group and stat
		/// columns. For example, 2 references and 3 columns yield five elements, with the
		/// references first. Dod and DataSource are not yielded.
		/// </summary>
		public IEnumerable<IConfiguration> GetChildElements()
		{
			foreach (ReferenceDefinition item in this.References)
			{
				yield return item;
			}

			foreach (ConfigItemDefinition item in this.Columns)
			{
				yield return item;
			}
			foreach (ActionDefinition item in this.Actions)
			{
				yield return item;
			}
			foreach (FilterDefinition item in this.Filters)
			{
				yield return item;
			}
			// One configuration object placed in both Columns and SortColumns is yielded twice,
			// because no duplicates are removed.
			foreach (ConfigItemDefinition item in this.SortColumns)
			{
				yield return item;
			}
			foreach (ConfigItemDefinition item in this.GroupColumns)
			{
				yield return item;
			}
			foreach (ConfigItemDefinition item in this.StatColumns)
			{
				yield return item;
			}
		}
	}
}
