using System.Collections.Generic;
using Torsalin.Common.Querying;

namespace Priravo.Bkpo.UI.Logic
{
	/// <summary>
	/// Общий логический контекст БКПО: собирает компоненты, зависящие от клиентского контекста,
	/// и останавливает/запускает их вместе с ним
	/// </summary>
	public class GlobalLogicContext
	{
		private readonly List<IClientContextDepended> depended = new List<IClientContextDepended>();

		/// <summary>
		/// Подключить компонент к контексту (повторно не добавляется)
		/// </summary>
		public void Configure(IClientContextDepended component)
		{
			lock (depended)
			{
				if (!depended.Contains(component)) depended.Add(component);
			}
		}

		/// <summary>
		/// Клиентский контекст остановлен
		/// </summary>
		public void Stop()
		{
			foreach (var component in Snapshot()) component.Stop();
		}

		/// <summary>
		/// Клиентский контекст запущен снова
		/// </summary>
		public void Start()
		{
			foreach (var component in Snapshot()) component.Start();
		}

		private IClientContextDepended[] Snapshot()
		{
			lock (depended) return depended.ToArray();
		}
	}
}
