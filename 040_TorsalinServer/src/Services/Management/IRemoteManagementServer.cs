using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Torsalin.Common.Management;
using Torsalin.Common.Querying;
using Torsalin.Common.WCF;
using Torsalin.Server.Services.Context;

namespace Torsalin.Server.Services.Management
{
	/// <summary>
	/// Удалённый сервер управления
	/// </summary>
	[ServiceContract]
	// the cycle-aware serializer takes the known types below from the operation: under Mono the default one of a synchronous operation gets none
	[CyclicReferencesAware(true)]
	[ServiceKnownType(typeof(Data.Gis.Model.Gps.NavigationData))]
	[ServiceKnownType(typeof(Data.Gis.Model.Gps.GpsSourceType))]
	[ServiceKnownType(typeof(ServerState))]
	[ServiceKnownType(typeof(ServiceState))]
	[ServiceKnownType(typeof(Torsalin.Common.Data.DataSourceSetting))]
	[ServiceKnownType(typeof(Torsalin.Common.DataBase.DataBaseInfo))]
	[ServiceKnownType(typeof(List<string>))]
#if JOB_TASKS // the job-task known types (Torsalin.Common.Tasks) are missing, so WCFManagementServerKnownTypes stays out
	[ServiceKnownType("RegisterKnownTypes", typeof(WCFManagementServerKnownTypes))]
#endif
	public interface IRemoteManagementServer
	{
		/// <summary>
		/// Регистрация объекта управления
		/// </summary>
		/// <param name="name">Имя регистрируемого объекта управления</param>
		/// <param name="obj">Регистрируемый объект</param>
        /// <param name="session">Юзер информация</param>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
		void RegisterManageableObject(String name, Object obj, String session);

		/// <summary>
		/// Снятие регистрации объекта с управления
		/// </summary>
		/// <param name="name">Имя регистрируемого объекта управления</param>
        /// <param name="session">Юзер информация</param>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        void UnregisterManageableObject(String name, String session);

		/// <summary>
		/// Создать новый имя-объект объект
		/// </summary>
		/// <param name="name">Имя нового имя-объект объекта</param>
		/// <param name="className">Имя класса создаваемого объекта</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>Новый объект</returns>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
		[OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        object CreateManageableObject(String name, String className, String session);

		/// <summary>
		/// Создать новый имя-объект объект с параметрами
		/// </summary>
		/// <param name="name">Имя нового имя-объект объекта</param>
		/// <param name="className">Имя класса создаваемого объекта</param>
		/// <param name="parameters">Параметры конструктора</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>Новый объект</returns>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        object CreateManageableObjectWhithParameters(String name, String className, Object[] parameters, String session);

		/// <summary>
		/// Получить имена объектов управления
		/// </summary>
        /// <param name="session">Юзер информация</param>
		/// <returns>Имена зарегистрированных объектов</returns>
		[WebGet(ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        String[] GetManageableObjectNames(String session);

		/// <summary>
		/// Проверяет, зарегистрирован ли объект с указанным именем
		/// </summary>
		/// <param name="name">Имя объекта</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>true, если объект с указанным именем зарегистрирован</returns>
		[WebGet]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        bool IsRegistered(String name, String session);

		/// <summary>
		/// Дать информсацию об объекте управления
		/// </summary>
		/// <param name="name">Имя объекта</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>Информация об объекте</returns>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        ManageableObjectInfo GetManageableObjectInfo(String name, String session);

		/// <summary>
		/// Получить объект управления по имени
		/// </summary>
		/// <param name="name">Имя объекта</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>Объект управления</returns>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        Object GetManageableObject(String name, String session);

		/// <summary>
		/// Получить значение свойства объекта управления
		/// </summary>
		/// <param name="name">Имя объекта управления</param>
        /// <param name="propertyName">Тип управляемого свойства</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>список значений свойств</returns>
		[WebGet]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        Property GetProperty(String name, String propertyName, String session);

		/// <summary>
		/// Получить значения свойств объекта управления
		/// </summary>
		/// <param name="name">Имя объекта управления</param>
        /// <param name="properties">Имена типов управляемых свойств</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>список значений свойств</returns>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        List<Property> GetProperties(String name, String[] properties, String session);

		/// <summary>
		/// Изменить значение свойства объекта управления
		/// </summary>
		/// <param name="name">Имя объекта управления</param>
		/// <param name="property">Свойство</param>
        /// <param name="session">Юзер информация</param>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        void SetProperty(String name, Property property, String session);

		/// <summary>
		/// Изменить значения свойств объекта управления
		/// </summary>
		/// <param name="name">Имя объекта управления</param>
		/// <param name="properties">Список свойств</param>
        /// <param name="session">Юзер информация</param>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        void SetProperties(String name, List<Property> properties, String session);

		/// <summary>
		/// Операция объекта управления
		/// </summary>
		/// <param name="name">Имя объекта управления</param>
		/// <param name="operationName">Имя операции</param>
		/// <param name="parameters">Параметры операции</param>
        /// <param name="session">Юзер информация</param>
		/// <returns>Результат выполнения операции</returns>
		[WebInvoke(Method = "POST",
			RequestFormat = WebMessageFormat.Json,
			BodyStyle = WebMessageBodyStyle.Wrapped,
			ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        Object InvokeOperation(String name, String operationName, Object[] parameters, String session);

		/// <summary>
		/// Получить имя узла WCF-сервиса управления
		/// </summary>
		/// <param name="session">Юзер информация</param>
		/// <returns>Имя этого экземпляра WCF-сервиса управления</returns>
		[WebInvoke(BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
		[FaultContract(typeof(AuthorisationFault))]
		[FaultContract(typeof(ManagementExceptionFault))]
        string GetName(string session);
	}
}
