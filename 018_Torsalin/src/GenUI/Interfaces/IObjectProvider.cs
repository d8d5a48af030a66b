using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using Torsalin.Common.Querying.Filters;
using Torsalin.MetaData.Interfaces;

namespace Torsalin.GenUI.Interfaces;

/// <summary>
/// Публичный интерфейс провайдера данных.
/// </summary>
public interface IObjectProvider
{
    /// <summary>
    /// includes lists the related data to load with the object; null loads only the object itself.
    /// </summary>
    object ReadObjectById(object id, string[] includes = null);
    void SaveObject(object obj);
    object New();
    /// <summary>
    /// Получает список данных по фильтрам.
    /// </summary>
    /// <param name="filterDescriptors">Фильтры.</param>
    /// <param name="includes">Включаемые для выгрузки.</param>
    /// <returns>Выгруженные данные.</returns>
    IList GetList(IList<FilterDescriptor> filterDescriptors, string[] includes = null);

    object GetDataByDefinition(IDataDefinition dataDef, object dataObject);
}

public interface IObjectProvider<T> : IObjectProvider where T : class
{
    /// <summary>
    /// Hides the untyped member of the same name; calls through the base interface use the untyped
    /// version.
    /// </summary>
    T ReadObjectById(object id, string[] includes = null);

    T New();

    /// <summary>
    /// Получает список данных по фильтрам.
    /// </summary>
    /// <param name="filterDescriptors">Фильтры.</param>
    /// <param name="includes">Включаемые для выгрузки.</param>
    /// <returns>Выгруженные данные.</returns>
    new IList<T> GetList(IList<FilterDescriptor> filterDescriptors, string[] includes = null);

    /// <summary>
    /// The query is run against an Entity Framework ObjectQuery, so it must be translatable to SQL.
    /// </summary>
    IList<T> GetList(Expression<Func<ObjectQuery<T>, IQueryable<T>>> query);
}
