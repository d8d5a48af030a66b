using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.DOD;
using Torsalin.MetaData.Interfaces;
namespace Torsalin.MetaData.Configuration.Part
{
	/// <summary>
	/// Конфигурация части формы
	/// </summary>
	[DataContract]
	public class PartDefinition : IConfiguration
	{
		string name = "";
		bool isExternal = false;
		bool isPrimary = false;
		bool isScrollable = false;
		bool initializeByKey = false;
		/// <summary>
		/// Caption, Image and DodName default to null, unlike Name, Type and ExtraData, which
		/// default to empty. Consumers must handle both.
		/// </summary>
		string caption =null;
		string image = null;
		string dodName=null;
		/// <summary>
		/// Dod and DodName are kept as separate members, and nothing here keeps them in agreement.
		/// </summary>
		ObjectDefinition dod = null;
		string type="";
		StyleDefinition style = null;
		/// <summary>
		/// Items holds any IConfiguration. Every concrete type placed here must be known to
		/// DataContractSerializer for the part to round-trip.
		/// </summary>
		List<IConfiguration> items = new List<IConfiguration>();
		string extraData = "";
		public PartDefinition() { }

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
		/// Признак "Часть находится во внешнем файле"
		/// </summary>
		[DataMember]
		public bool IsExternal
		{
			get 
			{ 
				return isExternal; 
			}
			set { isExternal = value; }
		}
		[DataMember]
		public bool IsPrimary
		{
			get
			{
				return isPrimary;
			}
			set { isPrimary = value; }
		}
		/// <summary>
		/// Признак "Часть загружается со смещением"
		/// </summary>
		[DataMember]
		public bool IsScrollable
		{
			get
			{
				return this.isScrollable;
			}
			set
			{
				this.isScrollable = value;
			}
		}
		/// <summary>
		/// Признак "Часть загружается по ключу"
		/// </summary>
		[DataMember]
		public bool InitializeByKey
		{
			get { return initializeByKey; }
			set { initializeByKey=value; }
		}

		/// <summary>
		/// Заголовок закладки
		/// </summary>
		[DataMember]
		public string Caption
		{
			get { return caption; }
			set { caption=value; }
		}


		/// <summary>
		/// Картинка для закладки
		/// </summary>
		[DataMember]
		public string Image
		{
			get { return image; }
			set { image = value; }
		}

		/// <summary>
		/// Наименование редактируемого объекта
		/// </summary>
		[DataMember]
		public string DodName
		{
			get { return dodName; }
			set { dodName = value; }
		}

		/// <summary>
		/// Редактируемый объект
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
		/// Тип части (Поля, Редактор, Список)
		/// </summary>
		[DataMember]
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		/// <summary>
		/// Стилевое оформление
		/// </summary>
		[DataMember]
		public StyleDefinition Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}

		/// <summary>
		/// Дочерние элементы
		/// </summary>
		[DataMember]
		public List<IConfiguration> Items
		{
			get
			{
				return items;
			}
			// Private so callers modify the existing list. Deserialization can replace it, or
			// leave it null if Items is missing from the data.
			private set
			{
				items = value;
			}
		}
		/// <summary>
		/// Дополнительные данные
		/// </summary>
		[DataMember]
		public string ExtraData
		{
			get { return extraData; }
			set { extraData = value; }
		}
		/// <summary>
		/// Получение дочерних элементов конфигурации
		/// </summary>
		/// <returns>Дочерние элементы</returns>
		public IEnumerable<IConfiguration> GetChildElements()
		{
			// Yields only the direct children. Nested elements are reached by calling
			// GetChildElements on each child.
			foreach (IConfiguration item in this.Items)
			{
				yield return item;
			}
		}
		/// <summary>
		/// Получение строкового представления
		/// </summary>
		/// <returns>Строковое представление</returns>
		public override string ToString()
		{
			// External parts are shown as the name in brackets, e.g. "[Orders]". Without a name
			// they fall back to the object description, so an external part with an empty name
			// needs a non-null Dod or this throws.
			if (this.IsExternal)
			{
				if ((this.Name != null) && (this.Name != ""))
				{
					return "[" + this.Name + "]";
				}
				else
				{
					return this.Dod.ToString();
				}
			}
			else
			{
				// Internal parts return Name as is, which can be null or empty after
				// deserialization.
				return this.Name;
			}
		}
	}
}
