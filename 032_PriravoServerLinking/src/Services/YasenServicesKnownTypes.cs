/*
 * Builds the known-type list once per process: every non-interface type marked DataContract in the
 * assemblies of Fires and RPC, plus TorsalinRawMessage and TorsalinRawTicket. The list is kept in
 * a static field that all instances share.
 */
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using Data.Linking.Model.Old;
using Data.Galretia.Model.Old;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Priravo.Server.Linking.Services
{
    public class YasenServicesKnownTypes : IRawMessageKnownTypeHelper
    {
        static List<Type> types = null;

        public IList<Type> GetKnownTypes()
        {
            if (types == null) {
                var list = typeof( Fires ).Assembly.GetTypes()
                        .Where( x => !x.IsInterface && x.GetCustomAttributes( true ).OfType<DataContractAttribute>().Count() > 0 ).ToList();
                list = list.Union(
                        typeof(RPC).Assembly.GetTypes()
                        .Where( x => !x.IsInterface && x.GetCustomAttributes( true ).OfType<DataContractAttribute>().Count() > 0 ).ToList() ).ToList();
                list.Add( typeof(TorsalinRawMessage) );
                list.Add( typeof(TorsalinRawTicket) );
                types = list;
            }
            return types;
        }
        /// <summary>
        /// Inside this method, types is the parameter and not the static field; additions go into
        /// the shared cached list, and duplicates are not removed.
        /// </summary>
        public void AddKnownTypes(IEnumerable<Type> types)
        {
            var tps = GetKnownTypes();
            foreach (var t in types)
                tps.Add(t);
        }
    }
}
