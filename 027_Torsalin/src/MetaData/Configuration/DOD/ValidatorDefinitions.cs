/*
 * Serializable configuration records for triggers and validators. A trigger or a validator carries
 * a name, a type string and a Hashtable of parameters, and ValidatorDefinition extends
 * ValidatorBaseDefinition, which holds the name and a list flag. GetChildElements returns null in
 * both IConfiguration classes, so neither reports child elements. Parameters has a private setter,
 * so outside code can change the table's contents but cannot replace the table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torsalin.Common;

using Torsalin.MetaData.Interfaces;
using System.Collections;

namespace Torsalin.MetaData.Configuration.DOD
{
	/// <summary>
	/// Declaring int and string as known types lets values of those types be serialized inside the
	/// untyped Hashtable.
	/// </summary>
	[KnownType(typeof(int))]
	[KnownType(typeof(string))]
	[DataContract]
	[RegisterAsKnownType]
	public class TriggerDefinition : IConfiguration
	{
		private string name;
		private string type;
		private Hashtable parameters;
		private TriggerType triggerType;

		public TriggerDefinition()
		{
			this.parameters = new Hashtable();
		}

		public TriggerDefinition(string name, string type, TriggerType triggerType)
			: this()
		{
			this.name = name;
			this.type = type;
			this.triggerType = triggerType;
		}

		/// <summary>
		/// Does not chain to the parameterless constructor, so the caller's table is stored as
		/// given, including null, and later changes to that table show through this object.
		/// </summary>
		public TriggerDefinition(string name, TriggerType triggerType, string type, Hashtable parameters)
		{
			this.name = name;
			this.triggerType = triggerType;
			this.type = type;
			this.parameters = parameters;
		}

		[DataMember]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		[DataMember]
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		[DataMember]
		public Hashtable Parameters
		{
			get { return this.parameters; }
			private set { this.parameters = value; }
		}

		[DataMember]
		public TriggerType TriggerType
		{
			get { return this.triggerType; }
			set { this.triggerType = value; }
		}

		public IEnumerable<IConfiguration> GetChildElements()
		{
			return null;
		}
	}

	/// <summary>
	/// The KnownType entry lets a ValidatorDefinition be serialized where a ValidatorBaseDefinition
	/// is declared.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ValidatorDefinition))]
	[RegisterAsKnownType]
	public class ValidatorBaseDefinition : IConfiguration
	{
		private string name;
		private bool listValidator;

		public ValidatorBaseDefinition() { }

		public ValidatorBaseDefinition(string name, bool listValidator)
		{
			this.name = name;
			this.listValidator = listValidator;
		}

		[DataMember]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		[DataMember]
		public bool ListValidator
		{
			get { return this.listValidator; }
			set { this.listValidator = value; }
		}

		public IEnumerable<IConfiguration> GetChildElements()
		{
			return null;
		}
	}

	[DataContract]
	[RegisterAsKnownType]
	public class ValidatorDefinition : ValidatorBaseDefinition
	{
		private Hashtable parameters;
		private string type;

		/// <summary>
		/// Parameters stays null here and in the three-argument constructor, unlike
		/// TriggerDefinition, whose parameterless constructor creates an empty table.
		/// </summary>
		public ValidatorDefinition() { }

		public ValidatorDefinition(string name, bool listValidator, string type)
			: base(name, listValidator)
		{
			this.type = type;
		}

		public ValidatorDefinition(string name, bool listValidator, string type, Hashtable parameters)
			: base(name, listValidator)
		{
			this.type = type;
			this.parameters = parameters;
		}

		[DataMember]
		public string Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		[DataMember]
		public Hashtable Parameters
		{
			get { return this.parameters; }
			private set { this.parameters = value; }
		}
	}
}
