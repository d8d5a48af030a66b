/*
 * Base for the visualizer data contracts, holding the name, default rule, display member and
 * validation rules they share. The KnownType attributes let the serializer read the five listed
 * rule types back from Rules.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    [KnownType(typeof(DOD.Rules.RequiredRule))]
    [KnownType(typeof(DOD.Rules.LengthRule))]
    [KnownType(typeof(DOD.Rules.RangeRule))]
    [KnownType(typeof(DOD.Rules.FormatRule))]
    [KnownType(typeof(DOD.Rules.TypeRule))]
    public abstract class BaseVisualizer : Interfaces.IVisualizer
    {
        public abstract Interfaces.IVisualizer Clone();

        public BaseVisualizer()
        {
            this.Rules = new List<Interfaces.IRule>();
        }
        
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public Interfaces.IDataDefinition DefaultRule
        {
            get;
            set;
        }

        [DataMember]
        public string DisplayMember
        {
            get;
            set;
        }

        [DataMember]
        public List<Interfaces.IRule> Rules
        {
           get;
           private set;
        }

        /// <summary>
        /// Copies only the Rules references into a fresh T, so both visualizers share the same rule
        /// objects. Name, DefaultRule and DisplayMember are left unset on the result.
        /// </summary>
        public T CloneBaseVisualizer<T>() where T : BaseVisualizer, new()
        {
            var ret = new T();
            this.Rules.ForEach(it => ret.Rules.Add(it));

            return ret;
        }
    }
}
