using System;
using System.Linq;
using System.ServiceModel;
using Priravo.Server.Linking.Interfaces;
using Priravo.Server.Linking.ParsersAndMaterializers;
using Priravo.Server.Linking.Services;
using Data.Galretia.Model.Old;
using Torsalin.Common.DataBase;
using Torsalin.Common.Logging;
using Torsalin.Common.WCF;
using Torsalin.Interfaces.Logging;
using Torsalin.ReferenceCollector;
using Torsalin.Server.Services.Context;
using Torsalin.Server.Services.Processing;
using Data.Linking.Model.Old;
using System.Collections.Generic;
using Priravo.Server.Logic;
using System.Data;
using System.Data.Objects;

namespace Priravo.Server.Linking
{
	public class ServerDataOwnerService 
	{

		/// <summary>
		/// Имя контекста данных магистрали, в котором заданы правила владения.
		/// </summary>
		public string LinkingContextName { get; set; }

		/// <summary>
		/// Абоненты-владельцы записи key по правилам её таблицы (имя набора сущностей ключа).
		/// </summary>
		public IList<Abonent> GetDataOwner(EntityKey key)
		{
			using (var context = RC.Get<IContextDataService>(LinkingContextName).EfContextFactory.GetContext<LinkingEntities>())
			{
				var vips = GetDataOwner(context, key.EntitySetName, Convert.ToString(key.EntityKeyValues[0].Value)).ToList();
				return context.Abonent.Where(x => vips.Contains(x.cVip)).ToList();
			}
		}



		/// <summary>
		/// Returns the cVip of each subscriber that owns the record cKeyID of tableName. A
		/// subscriber found by several owner rules or values is listed once per match. No matching
		/// rule yields an empty list.
		/// </summary>
		public IList<string> GetDataOwner(LinkingEntities context, string tableName, string cKeyID, string groupName = null)
		{
			var owners = context.DataOwnerQuery.Where(x => x.EntityType == tableName).ToList();

			var abonents = new List<Abonent>();
			
			// With a group name, only rules whose Property1Name equals it are kept, so other rules
			// for the table are ignored.
			if (groupName!=null)
				owners = owners.Where(x => x.Property1Name == groupName).ToList();

			foreach(var or in owners)
			{
				var parameters = new List<ObjectParameter>();

				try
				{
					// The record is materialized once per rule. A record that cannot be found
					// raises ObjectNotFoundException, which is swallowed so that rule contributes
					// no owners.
					object o = RC.Get<IDataMaterializer>().MaterializeData((TableName)tableName, cKeyID);

					string whereQuery = null;

					if (o != null)
					{
						var lst = new List<Torsalin.Common.Querying.Filters.FilterDescriptor>();

						//формируем условие Where
						if (!string.IsNullOrEmpty(or.Property1Name))
						{
							var val = getPropertyValue(o, or.Property1Name);
							// A rule keyed on Property1 cannot match a record that lacks the
							// value, so the whole rule is skipped.
							if (val == null) continue; //продолжать не имеет смысла, значение параметра у данных отсутствует
							parameters.Add(new ObjectParameter(or.Property1Name,val));
							whereQuery = string.Format("it.Property1Value=@{0}", or.Property1Name);

						}


						if (!string.IsNullOrEmpty(or.Property2Name))
						{
							var val2 = getPropertyValue(o, or.Property2Name);
							if (val2 != null) parameters.Add(new ObjectParameter(or.Property2Name, val2));
							// When Property1Name is empty, whereQuery is still null here and no
							// leading " and " is written.
							whereQuery = string.Format("{0}it.Property2Value{1}", whereQuery == null ? "" : whereQuery + " and ", val2 == null ? " IS NULL" : "=@" + or.Property2Name);
						}

						if (!string.IsNullOrEmpty(or.Property3Name))
						{
							var val3 = getPropertyValue(o, or.Property3Name);
							if (val3 != null) parameters.Add(new ObjectParameter(or.Property3Name, val3));
							whereQuery = string.Format("{0}it.Property3Value{1}", whereQuery == null ? "" : whereQuery + " and ", val3 == null ? " IS NULL" : "=@" + or.Property3Name);
						}

						//если определено хотя бы одно свойство, по которому будет определен владелец, запрашиваем данные
						if (whereQuery != null)
						{
							// The query string is Entity SQL, and the parameters are named after
							// the property names. For example, Property1Name "Region" gives
							// "it.Property1Value=@Region". Only the values of this rule are searched.
							var qvals = context.DataOwnerQueryValue.Include("DataOwnerQueryAbonent.C_Abonent")
															.Where(whereQuery, parameters.ToArray()).Where(x => x.DataOwnerQueryId == or.DataOwnerQueryId).ToList();

							if (qvals.Count>0)
							{
								//добавляем всех найденных абонентов в результирующую коллекцию
								//каждый queryValue может содержать массив owner-ов
								qvals.ForEach(x=>x.DataOwnerQueryAbonent.ToList().ForEach(y=>abonents.Add(y.C_Abonent)));
							}

						}

					}

				}
				catch (ObjectNotFoundException)
				{
				}
				catch(Exception ex)
				{
					// The error is logged, then rethrown as a plain Exception with only the
					// message, so the original type and stack trace are lost to callers.
					RC.Get<ILog>().Error(ex.Message, true);
					throw new Exception(ex.Message);
				}

			}

			IList<string> vipnumbers = abonents.Select(x => x.cVip).ToList();

			return vipnumbers;

		}



		/// <summary>
		/// Получить значение свойства объекта.
		/// </summary>
		/// <param name="obj">объект</param>
		/// <param name="propName">наименование свойства</param>
		/// <returns>значение свойства или null</returns>
		private object getPropertyValue(object obj, string propName)
		{
			// The lookup is by exact public instance property name. A missing property yields
			// null.
			var property = obj.GetType().GetProperty(propName);
			if (property != null)
				return property.GetGetMethod().Invoke(obj, null);
			return null;
		}

	}

}
