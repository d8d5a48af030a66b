using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.Interfaces.Data
{
    /// <summary>
    /// Интерфейс к сервису извлечения данных по описанию.
    /// Сервис способен возвращать данные из источников, не зависимо от их
    /// типа или системы управления. Источниками могут быть: объекты в памяти,
    /// таблицы или представления СУБД, COM- или СОМП-серверы, функции, процедуры,
    /// служебные и другие. В любом случае интерфейс к ним или правила извлечения 
    /// можно выразить в понятиях объектов и свойств. В системе эти понятия
    /// могут быть определены через DOD/DataView. Их имена можно использовать на 
    /// клиентской стороне для получения данных. 
    /// </summary>
    public interface IDataSourceEvaluator
    {
        /// <summary>
        /// получить данные по описанию
        /// </summary>
        /// <param name="dataDef"></param>
        /// <param name="dataObject"></param>
        /// <param name="extraFilters"></param>
        /// <returns>
        /// если параметр <code>dataObject</code>
        /// иммет тип System.Type, то вернется объект этого типа.
        /// если <code>dataObject</code> строка или ее недопустимо привести к списку
        /// или цепочке, то возвращается объект. Во всех остальных случаях - список.
        /// таким образом, 
        /// выборка одного объекта, c примененем фильтров и цепочкек методов - это
        /// object o1 = (object)me.GetDataByDefinition(dataDef, null)
        /// выборка списка объектов по типу - это
        /// List<type> l2 = (List<type>)me.GetDataByDefinition(dataDef, new Type())
        /// выборка цепочки объектов по начальному объекту - это 
        /// object res = me.GetDataByDefinition(dataDef, dataObject)
        /// если этот объект был не одиночка, то будет список.
        /// </returns>
        object GetDataByDefinition(IDataDefinition dataDef, object dataObject = null, FilterGroup extraFilters = null);
    }
}
