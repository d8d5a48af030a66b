/*
 * Data contract that describes a service by two strings, a name and a native name, each a get/set
 * data member with no checks.
 */
using System.IO.Compression;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Torsalin.Common.Logging;
using Newtonsoft.Json;
using NLog;
using Torsalin.Common;



namespace Torsalin.MetaData.Configuration
{
    /// <summary>
	/// Обозначает сервис
	/// </summary>
	[RegisterAsKnownType]
	[DataContract]
	public class ServiceDefinition
	{
		/// <summary>
		/// Both fields are null until set; a deserialized instance holds whatever the payload
		/// supplied for them.
		/// </summary>
		private string _name;
		private string _nativeName;

		/// <summary>
		/// Имя сервиса
		/// </summary>
		[DataMember]
		public string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _name; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _name = value; }
		}
        
		/// <summary>
		/// Нативное имя сервиса
		/// </summary>
		[DataMember]
		public string NativeName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _nativeName; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _nativeName = value; }
		}
	}
}
