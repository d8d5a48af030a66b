using System;
using System.Runtime.Serialization;

namespace Torsalin.Server.Updater {
	/// <summary>
	/// Класс, представляющий результат обновления.
	/// </summary>
	[DataContract]
	public class IASUpdateResult {
		private DateTime updateStarted;
		private DateTime? updateFinished;
		private string lastLogRecords;
		private bool isError;
		private string errorMessage;
		private string stackTrace;

		[DataMember]
		public DateTime UpdateStarted {
			get { return updateStarted; }
			set { updateStarted = value; }
		}

		[DataMember]
		public DateTime? UpdateFinished {
			get { return updateFinished; }
			set { updateFinished = value; }
		}

		[DataMember]
		public string LastLogRecords {
			get { return lastLogRecords; }
			set { lastLogRecords = value; }
		}

		[DataMember]
		public bool IsError {
			get { return isError; }
			set { isError = value; }
		}

		[DataMember]
		public string ErrorMessage {
			get { return errorMessage; }
			set { errorMessage = value; }
		}

		[DataMember]
		public string StackTrace {
			get { return stackTrace; }
			set { stackTrace = value; }
		}

		private string backupFolderSuffix = DateTime.Now.ToString("yyyyMMdd_HHmmss");
		private System.Collections.Generic.List<string> rollbackedFiles = new System.Collections.Generic.List<string>();

		/// <summary>
		/// Имя папки резервной копии этого обновления в папке Backup.
		/// </summary>
		[DataMember]
		public string BackupFolderSuffix {
			get { return backupFolderSuffix; }
			set { backupFolderSuffix = value; }
		}

		/// <summary>
		/// Обновление прошло без ошибки (обратное IsError).
		/// </summary>
		public bool IsSuccessUpdate {
			get { return !isError; }
			set { isError = !value; }
		}

		/// <summary>
		/// Полные сведения об исключении (хранятся в StackTrace).
		/// </summary>
		public string ExceptionFullInfo {
			get { return stackTrace; }
			set { stackTrace = value; }
		}

		/// <summary>
		/// Файлы, возвращенные из резервной копии.
		/// </summary>
		[DataMember]
		public System.Collections.Generic.List<string> RollbackedFiles {
			get { return rollbackedFiles; }
			set { rollbackedFiles = value; }
		}

		/// <summary>
		/// The parameterless constructor leaves UpdateFinished null and IsError false until the
		/// update outcome is recorded.
		/// </summary>
		public IASUpdateResult() {
		}

		/// <summary>
		/// Each call appends the text plus a newline, so after Log("a") and Log("b") LastLogRecords
		/// holds "a", newline, "b", newline; the first append onto null starts from an empty
		/// string.
		/// </summary>
		public void Log(string text) {
			lastLogRecords += text + System.Environment.NewLine;
		}
	}
}
