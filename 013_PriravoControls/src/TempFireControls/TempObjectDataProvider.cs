/*
 * An object provider for Fires stored as temporary data, where each TempData record holds one fire
 * serialized to XML with the data contract serializer. SaveObject serializes into the TempData
 * given to the constructor and saves it through the YasenOldEntities context. GetList loads every
 * TempData, deserializes each one into a Fires and keeps only those that pass every filter. The
 * query-based GetList overload returns an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using Data.Galretia.Model.Old;
using Torsalin.Common.Serialization;
using Torsalin.GenUI.Interfaces;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;

namespace Priravo.Controls.TempFireControls
{
    internal partial class TempObjectDataProvider : IObjectProvider<Fires>
    {
        private TempData data;
        private IList<Fires> tempFires;
        public TempObjectDataProvider(TempData data, IList<Fires> allTempFires)
        {
            this.data = data;
            tempFires = allTempFires;
        }

        public void SaveObject(object obj)
        {
            data.Data = XmlSerializationHelper.Obj2XmlDataContractSerializer(obj);
            // Every save writes into the same TempData instance, so one provider keeps overwriting
            // one record.
            RC.GetContext<YasenOldEntities>().SaveObject(data);
        }

        IList IObjectProvider.GetList(IList<Torsalin.Common.Querying.Filters.FilterDescriptor> filterDescriptors, string[] includes)
        {

            IList<TempData> res = RC.GetContext<YasenOldEntities>().GetList<TempData>(x => x);

            // Each filter descriptor is compiled to a delegate again for every fire it tests; an
            // empty filter list keeps all fires, because All is true on an empty sequence.
            return res.Select(temp =>
            {
                return XmlSerializationHelper.XmlStr2ObjDataContractSerializer(typeof(Fires), temp.Data);
            }).Cast<Fires>().Where(fire => filterDescriptors.All(filter => filter.ToExpression<Fires>().Compile()(fire))).ToList();
        }

        /// <summary>
        /// The card reads its fire from the temporary fires this provider was built with.
        /// </summary>
        public Fires ReadObjectById(object id, string[] includes = null)
        {
            // Convert.ToString turns the id into text before the comparison; when no fire matches,
            // FirstOrDefault returns null.
            string fireId = Convert.ToString(id);
            return tempFires.FirstOrDefault(fire => fire.id == fireId);
        }

        object IObjectProvider.ReadObjectById(object id, string[] includes)
        {
            return ReadObjectById(id, includes);
        }

        public Fires New()
        {
            return new Fires();
        }

        object IObjectProvider.New()
        {
            return New();
        }

        public IList<Fires> GetList(IList<Torsalin.Common.Querying.Filters.FilterDescriptor> filterDescriptors, string[] includes = null)
        {
            // Calls the explicit interface implementation and copies its result into a typed list.
            return ((IObjectProvider)this).GetList(filterDescriptors, includes).Cast<Fires>().ToList();
        }

        /// <summary>
        /// Temporary fires carry no data described by metadata definitions.
        /// </summary>
        public object GetDataByDefinition(IDataDefinition dataDef, object dataObject)
        {
            return null;
        }

        public IList<Fires> GetList(Expression<Func<ObjectQuery<Fires>, IQueryable<Fires>>> query)
        {
            return new List<Fires>();
        }
    }
}
