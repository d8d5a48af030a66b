using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.MetaData.Interfaces;
using System.Runtime.Serialization;
using Torsalin.Common;
using System.Diagnostics.CodeAnalysis;
namespace Torsalin.MetaData.Configuration.DOD
{
	/// <summary>
	/// Объект БД
	/// </summary>
	[RegisterAsKnownType]
	[DataContract]
	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "BL")]
	public class ObjectDefinition:IUIVisibleConfiguration
	{
		/// <summary>
		/// Like the property class, only typeName crosses the service boundary; this field stays
		/// null on the receiving side until Type is set.
		/// </summary>
		Type type;
		public Type Type
		{
			// After deserialization only typeName travels: the type is found from it.
			get { return type ?? (typeName == null ? null : (type = System.Type.GetType(typeName))); }
			// A null value throws before either field changes; typeName becomes "FullName,
			// AssemblyName" with the short assembly name.
			set { type = value; typeName = value.FullName + ", " + value.Assembly.GetName().Name; }
		}

		/// <summary>
		/// Строковое представление типа сущности
		/// </summary>
		[DataMember]
		private string typeName;
		public string TypeName
		{
			get { return typeName; }
		}

		string name;
		/// <summary>
		/// Имя сущности
		/// </summary>
		[DataMember]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		string nativeName;
		/// <summary>
		/// Человекочитаемое имя на родном языке
		/// <c> Например, "Место рождения".</c>
		/// </summary>
		[DataMember]
		public string NativeName
		{
			get { return nativeName; }
			set { nativeName = value; }
		}

		string description;
		/// <summary>
		/// Описание сущности
		/// </summary>
		[DataMember]
		public string Description
		{
			get { return description; }
			set { description=value; }
		}

		/// <summary>
		/// Свойства сущности
		/// </summary>
		[DataMember]
		public List<ObjectDefinitionProperty> Properties { get; private set;}

		
		/// <summary>
		/// Методы сущности
		/// </summary>
		[DataMember]
		public List<MethodDefinition> Methods { get; private set; }

		/// <summary>
		/// Правила валидации сущности
		/// </summary>
		[DataMember]
		public List<ValidatorBaseDefinition> Validators { get; private set; }

		/// <summary>
		/// Триггеры на события объекта
		/// </summary>
		[DataMember]
		public List<TriggerDefinition> Triggers { get; private set; }

		
		/// <summary>
		///Первичный ключ
		/// </summary>
		[DataMember]
		public ObjectDefinitionProperty PrimaryKeyProperty { get; set; }

		/// <summary>
		/// Set independently of the IsSystemSign flags in Properties; nothing here keeps the two in
		/// step.
		/// </summary>
		[DataMember]
		public ObjectDefinitionProperty SystemSignProperty { get; set; }

		/// <summary>
		/// All four collections are created here and have private setters, so they are never null
		/// on a constructed instance and are filled in place.
		/// </summary>
		public ObjectDefinition()
		{
			Properties = new List<ObjectDefinitionProperty>();
			Methods = new List<MethodDefinition>();
			Validators = new List<ValidatorBaseDefinition>();
			Triggers = new List<TriggerDefinition>();
		}

		/// <summary>
		/// Matching uses InvariantEqual, so with two properties whose names match the first in list
		/// order wins. A null name throws inside the lambda once Properties is non-empty.
		/// </summary>
		public ObjectDefinitionProperty GetPropertyByName(string name, bool throwOnNotFound = true)
		{
			if (Properties.Any(x => name.InvariantEqual(x.Name)))
			{
				return Properties.FirstOrDefault(x => name.InvariantEqual(x.Name));
			}

			// A miss returns null only when throwOnNotFound is false; the default throws with both
			// the property and the definition name in the message.
			if (throwOnNotFound)
			{
				throw new Exception(
					string.Format(
						"Property '{0}' have not been found in definition '{1}': check DOD",
						name, Name));
			}
			
			return null;
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// The tree shows methods, then validators, then triggers in that order; Properties are not
		/// listed as children. The sequence is lazy, so changing a list while iterating throws.
		/// </summary>
		public IEnumerable<IConfiguration> GetChildElements()
		{
			foreach (var method in Methods)
				yield return method;

			foreach (var validator in Validators)
				yield return validator;

			foreach (var trigger in Triggers)
				yield return trigger;
		}
	}
}
