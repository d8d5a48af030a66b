using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Configuration.DOD.Rules;
using Torsalin.MetaData.Interfaces;
using System.Runtime.Serialization;
using Torsalin.Common;
namespace Torsalin.MetaData.Configuration.DOD
{
	/// <summary>
	/// Свойство объекта БД
	/// </summary>
	[DataContract]
	[KnownType(typeof(Rules.RequiredRule))]
	[KnownType(typeof(Rules.RangeRule))]
	[KnownType(typeof(Rules.LengthRule))]
	[KnownType(typeof(Rules.TypeRule))]
	[KnownType(typeof(Rules.FormatRule))]
	[KnownType(typeof(DataSourceDefinition))]
	
	[KnownType(typeof(DataValueDefinition))]
	

	public class ObjectDefinitionProperty : IUIVisibleConfiguration
	{
		/// <summary>
		/// Only typeName is serialized, so after deserialization this field is null until Type is
		/// assigned again; typeName keeps the "FullName, AssemblyName" form.
		/// </summary>
		Type _type;
		public Type Type
		{
			get { return _type; }
			// Assigning null throws, since value.FullName is read before anything is stored; the
			// assembly part is the short name only, without version or public key.
			set { _type = value; typeName = value.FullName + ", " + value.Assembly.GetName().Name; }
		}
		/// <summary>
		/// Тип в строковом представлении
		/// </summary>
		[DataMember]
		string typeName;

		string _name;
		/// <summary>
		/// Логическое имя
		/// <c> Например, "PlaceOfBirth".</c>
		/// </summary>
		[DataMember]
		public string Name
		{
			get { return _name; }
			set { _name=value; }
		}

		string _realName;
		/// <summary>
		/// Действительное имя (для СУБД - имя колонки)
		/// <c> Например, "PlaceOfBirth". Было esPlaceOfBirth.</c>
		/// </summary>
		[DataMember]
		public string RealName
		{
			get { return _realName; }
			set { _realName=value; }
		}

		string _NativeName;
		/// <summary>
		/// Человекочитаемое имя на родном языке
		/// <c> Например, "Место рождения".</c>
		/// </summary>
		[DataMember]
		public string NativeName
		{
			get { return _NativeName; }
			set { _NativeName = value; }
		}
		
		string _description;
		/// <summary>
		/// Описание свойства
		/// <c> Например, "Место рождения".</c>
		/// </summary>
		[DataMember]
		public string Description
		{
			get { return _description; }
			set { _description=value; }
		}

		string _sourceFor;
		/// <summary>
		/// Имя атрибута(тега), указывающего имя объекта-контейнера, владеющего данным свойством
		/// <c> Например, "object name".</c>
		/// </summary>
		[DataMember]
		public string SourceFor
		{
			get { return _sourceFor; }
			set { _sourceFor=value; }
		}

		string _sourceForProperty;
		/// <summary>
		/// Имя атрибута(тега), указывающего имя свойства-контейнера, владеющего данным свойством
		/// <c> Например, "property name".</c>
		/// </summary>
		[DataMember]
		public string SourceForProperty
		{
			get { return _sourceForProperty; }
			set { _sourceForProperty=value; }
		}

		string _objectForId;
		/// <summary>
		/// Имя атрибута(тега), указывающего имя объекта, на который ссылается указанный идентификатор
		/// <c> Например, "object id".</c>
		/// </summary>
		[DataMember]
		public string ObjectForID
		{
			get { return _objectForId; }
			set { _objectForId=value; }
		}

		bool _primaryKey;
		/// <summary>
		/// Обозначает, что свойство является первичным ключом объекта
		/// </summary>
		[DataMember]
		public bool PrimaryKey
		{
			get { return _primaryKey; }
			set { _primaryKey = value; }
		}

		bool _fSystemSign;
		/// <summary>
		/// Обозначает, что свойство является системным признаком объекта
		/// </summary>
		[DataMember]
		public bool IsSystemSign
		{
			get { return _fSystemSign; }
			set { _fSystemSign = value; }
		}

		/// <summary>
		/// Значение по-умолчанию
		/// </summary>
		[DataMember]
		public IDataDefinition DefaultRule { get; set; }

		// Rules collection
		[DataMember]
		public List<IRule> Rules { get; private set; }


		bool _notVisibleToAudit;
		/// <summary>
		/// Не показывать в аудите подробную информацию
		/// </summary>
		[DataMember]
		public bool NotVisibleToAudit
		{
			get { return _notVisibleToAudit; }
			set { _notVisibleToAudit = value; }
		}

		string _foreignKeyName;
		/// <summary>
		/// Имя внешнего ключа
		/// </summary>
		[DataMember]
		public string ForeignKeyName
		{
			get { return _foreignKeyName; }
			set { _foreignKeyName = value; }
		}

		/// <summary>
		/// Has no default beyond zero, so a property outside any composite foreign key and the
		/// first column of one both read 0.
		/// </summary>
		int _foreignKeyColumnOrder;
		/// <summary>
		/// позиция колонки в составном внешнем ключе
		/// </summary>
		[DataMember]
		public int ForeignKeyColumnOrder
		{
			get { return _foreignKeyColumnOrder; }
			set { _foreignKeyColumnOrder=value; }
		}

		bool _isParent;
		/// <summary>
		/// Обозначает, что свойство является связанным объектом (в том числе сменным врейменным объектом в некоторых таблицах аудита)
		/// </summary>
		[DataMember]
		public bool IsParent
		{
			get { return _isParent; }
			set { _isParent = value; }
		}

		public ObjectDefinitionProperty()
		{
			Rules = new List<IRule>();
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Children for the configuration tree come only from DefaultRule: the configuration items
		/// in a value definition's list (1), the parameters of a data source (2), and nothing for
		/// null or any other definition.
		/// </summary>
		public IEnumerable<IConfiguration> GetChildElements()
		{
			if (DefaultRule == null)
				return Enumerable.Empty<IConfiguration>();

			// if == 1 then collection
			// if == 2 then db source
			switch (DefaultRule is DataValueDefinition ? 1 : DefaultRule is DataSourceDefinition ? 2 : 0)
			{
					case 1:
						{
							// A single value, or items that are no configuration, give an empty
							// result instead of an exception.
							var rule = DefaultRule as DataValueDefinition;
							var values = rule.Value as System.Collections.IEnumerable;
							return values != null && !(values is string) ? values.OfType<IConfiguration>() : Enumerable.Empty<IConfiguration>();
					}
					case 2:
					{
						var rule = DefaultRule as DataSourceDefinition;
						// Parameters that are no configuration are skipped.
						return rule.Parameters != null ? rule.Parameters.OfType<IConfiguration>() : Enumerable.Empty<IConfiguration>();
					}

			}

			return Enumerable.Empty<IConfiguration>();
		}
	}
}
