using System.Collections.Generic;

namespace Torsalin.Server.Services.DataBase {
	/// <summary>
	/// Сервис, поставляющий синхронизационную информацию
	/// </summary>
	public interface ISyncTableService {
		/// <summary>
		/// Список синхронизуемых серверов
		/// Определяет, с какими серверами производится синхронизация
		/// </summary>
		IList<SyncServer> SyncServers { get; }

		/// <summary>
        /// Команда, запрещающая триггеры таблиц компонента
		/// </summary>
		string DisableTriggers {get; }

		/// <summary>
		/// Тип клиентського контекста для обратных вызовов
		/// (используется для того, чтобы при разборе изменений определить,
		/// какая команда инициировала обработку)
		/// </summary>
		string ClientContextCallbackType  { get; }

		/// <summary>
		/// Тип клиентского контекста
		/// (используется для того, чтобы при разборе изменений определить,
		/// какая команда инициировала обработку)
		/// </summary>
		string ClientContextClientType  {get; }


		/// <summary>
		/// Имя точки обработки для загрузки/выгрузки справочной информации
		/// </summary>
		string CommonProcessingCenterName {get; }
		
		/// <summary>
		/// Имя точки обработки для загрузки/выгрузки операционной информации
		/// </summary>
		string DataProcessingCenterName { get; }

		/// <summary>
		/// Адрес Wcf-сервиса <see cref="Torsalin.Server.Services.Context.IWcfContextDataService"/>
		/// </summary>
		string RemoteClientContextWcfAddress {get;}


		/// <summary>
		/// Базовый адрес WCF сервера для осталовых сервисов:
		/// <see cref="Torsalin.Server.Services.DataBase.ISyncTableService"/>,
		/// <see cref="Torsalin.Server.Services.Mail.IMailManager"/>
		/// </summary>
		string RemoteRootWcf {get;}
	}
}
