/*
 * Serializable stand composition: each Firewood mapped to an integer share, under one identifier.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priravo.Calculation.Model
{
    [DataContract]
    public class FirewoodComposition
    {
        /// <summary>
        /// Новый состав
        /// </summary>
        /// <param name="id">Уникальный идентификатор генерируется автматом</param>
        public FirewoodComposition(string id = null)
        {
            // A null id becomes a fresh GUID string.
            Id = id ?? Guid.NewGuid().ToString();
            // Firewood lacks an Equals override, so keys match by object reference, not by name.
            Composition = new Dictionary<Firewood, int>();
        }

        [DataMember(Order = 1)]
        public string Id
        { get; set; }

        [DataMember(Order = 2)]
        public Dictionary<Firewood, int> Composition
        { get; set; }
    }
}
