/*
 * Holds one public map from string keys to string collections.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace Priravo.Server.Model
{
	public class DumpRule
	{
		/// <summary>
		/// Starts empty for each instance; keys are case-sensitive.
		/// </summary>
		public Dictionary<string, StringCollection> ProtectedFields = new Dictionary<string, StringCollection>();
	}
}
