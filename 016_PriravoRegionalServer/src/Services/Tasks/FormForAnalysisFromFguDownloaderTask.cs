/*
 * A message-driven task that stores a processing center name; its request handler ignores the
 * incoming request and returns null.
 */
#region Using Directives


using Data.Galretia.Model.Old;

using Torsalin.Server.Services.Processing;

#endregion

namespace Priravo.Regional.Server.Services.Tasks
{
	/// <summary>
	/// Реализация получения данных формы 28, 21 от процессинга
	/// </summary>
	public class FormForAnalysisFromFguDownloaderTask : Torsalin.Server.Services.Processing.MessageDriven.MessageDrivenTask
	{
		/// <summary>
		/// Наименование получаемой задачи
		/// </summary>
		public string ProcessingCenterName { get; set; }

        /// <summary>
        /// The body is empty, so a call has no effect on the entities, processing center or
        /// territory passed in.
        /// </summary>
        private void getCatalogs(int i, YasenOldEntities cc, IProcessingCenter pc, string ter, Data.GalnoLin.Model.Old.Ter terFdrl)
        {
        }

        /// <summary>
        /// The request argument is never read, so every input produces a null result.
        /// </summary>
        protected override object ProcessRequest(object request)
		{
            return null;
		}
	}
}
