namespace Torsalin.Common.Threading
{
	/// <summary>
	/// Состояние задачи
	/// </summary>
	public enum TaskState
	{
		/// <summary>
		/// Неизвестен.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Поставлена в очередь.
		/// </summary>
		Pooled = 1,
		/// <summary>
		/// Выполняется.
		/// </summary>
		Started = 2,
		/// <summary>
		/// Выполнена успешно.
		/// </summary>
		Completed = 3,
		/// <summary>
		/// Выполнена с ошибкой.
		/// </summary>
		Failed = 4,
		/// <summary>
		/// Отменена.
		/// </summary>
		Canceled = 5
	}
}
