/*
 * Describes a combo box whose entries come from a data definition, serialized by data contract
 * together with a list of extra sort columns. Clone builds the copy through the base combo box
 * clone helper. When the sort columns contain a DataSourceDefinition, the first such entry becomes
 * the copy's data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torsalin.MetaData.Configuration.UI.Enums;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.MetaData.Configuration.UI.Visualizers
{
    [DataContract]
    public class ComboBoxDataSourceVisualizer : ComboBoxVisualizer
    {
        IDataDefinition _dataSource;
        List<ConfigItemDefinition> _sortColumns;
        [DataMember]
        public IDataDefinition DataSourсe
        {
            get => this._dataSource;
            set
            {
                this._dataSource = value;
            }
        }
        public override IVisualizer Clone()
        {
            // The query is deferred, so Count and FirstOrDefault below each walk _sortColumns
            // again. For example, columns [A, DS1, DS2], where DS1 and DS2 are
            // DataSourceDefinition, give a count of 2 and make DS1 the new source.
            var dataSources = from d in _sortColumns
                              where d is DataSourceDefinition
                              select d;
            if (dataSources.Count() == 0)
            {
                return base.CloneComboBoxVisualizer<ComboBoxDataSourceVisualizer>();
            }
            else
            {
                ComboBoxDataSourceVisualizer ret = (ComboBoxDataSourceVisualizer)base.CloneComboBoxVisualizer<ComboBoxDataSourceVisualizer>();

                ret.DataSourсe = (IDataDefinition)dataSources.FirstOrDefault();

                return ret;
            }
        }
        /// <summary>
        /// Дополнительные параметры сортировки
        /// </summary>
        [DataMember]
        public List<ConfigItemDefinition> SortColumns
        {
            get => this._sortColumns;
            // The setter is private, so outside code changes the sort columns only by mutating the
            // returned list or through deserialization.
            private set
            {
                this._sortColumns = value;
            }
        }
    }
}
