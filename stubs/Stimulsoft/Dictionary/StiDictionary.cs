// Stand-in for Stimulsoft.Report.Dictionary (Stimulsoft Reports, not served by any registry).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Stimulsoft.Report.Dictionary
{
    public class StiDictionary
    {
        public StiDictionary()
        {
            Variables = new StiVariablesCollection();
            DataSources = new StiDataSourcesCollection();
            Databases = new List<object>();
        }

        public StiVariablesCollection Variables { get; private set; }

        public StiDataSourcesCollection DataSources { get; private set; }

        public List<object> Databases { get; private set; }
    }

    public class StiVariable
    {
        public StiVariable()
        {
        }

        public StiVariable(string name, string category, string typeName, object value)
        {
            Name = name;
            Category = category;
            TypeName = typeName;
            ValueObject = value;
        }

        public string Name { get; set; }

        public string Category { get; set; }

        public string TypeName { get; set; }

        public object ValueObject { get; set; }

        public object Value
        {
            get { return ValueObject; }
            set { ValueObject = value; }
        }
    }

    /// <summary>Variables by name: reading a name the template has not declared declares it.</summary>
    public class StiVariablesCollection : List<StiVariable>
    {
        public StiVariable this[string name]
        {
            get
            {
                var variable = this.FirstOrDefault(v => v.Name == name);
                if (variable == null)
                {
                    variable = new StiVariable(name, null, "System.String", null);
                    base.Add(variable);
                }
                return variable;
            }
        }

        /// <summary>A later variable of the same name takes the place of the earlier one.</summary>
        public new void Add(StiVariable variable)
        {
            RemoveAll(v => v.Name == variable.Name);
            base.Add(variable);
        }
    }

    public class StiDataColumnBase
    {
        public string Name { get; set; }

        public Type Type { get; set; }
    }

    public class StiDataColumn : StiDataColumnBase
    {
        public StiDataColumn()
        {
        }

        public StiDataColumn(string name, Type type)
        {
            Name = name;
            Type = type;
        }
    }

    public class StiDataColumnsCollection : List<StiDataColumn>
    {
    }

    public class StiDataSource
    {
        public StiDataSource()
        {
            Columns = new StiDataColumnsCollection();
        }

        public string Name { get; set; }

        public string Alias { get; set; }

        public StiDataColumnsCollection Columns { get; private set; }

        /// <summary>The rows of the registered data when it is a table.</summary>
        public DataView Rows { get; set; }
    }

    public class StiDataTable : StiDataSource
    {
        public StiDataTable()
        {
        }

        public StiDataTable(string name, string alias)
        {
            Name = name;
            Alias = alias;
        }
    }

    public class StiDataSourcesCollection : List<StiDataSource>
    {
        public StiDataSource this[string name]
        {
            get { return this.FirstOrDefault(d => d.Name == name); }
        }
    }
}
