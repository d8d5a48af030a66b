using System;
using System.Xml.Linq;
using Data.Galretia.Model.Old;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.ReferenceCollector;
using Torsalin.Common.Querying.Progress;
using Torsalin.Interfaces.Logging;

namespace Priravo.Controls.IsdmControls.ImportIsdm
{
    /// <summary>
    /// Progress tracker for the import; Cancel does not stop anything locally, it only posts a stop
    /// message to the server-side import service.
    /// </summary>
    public class ImportProgressWrapping : IProgressWrapping
    {
        private const string name = "ImportISDM";
        private string friendlyName = "Импорт данных из ИСДМ-Рослесхоз";
        /// <summary>
        /// Starts true so that the first assignment to IsCancelling is accepted; once it becomes
        /// false it stays false.
        /// </summary>
        private bool isCancelling = true;
        private int progress;

        public ImportProgressWrapping()
        {
            // Инициализируем свойства со значениями по умолчанию
            IsProgressing = true; // Признак того, будет ли UI отсвечивать флаг "работает". [По умолчанию - true]
            // Goes through the IsCancelling setter; because the field already starts true, this
            // keeps it true.
            IsCancelling = true; // Признак того, будет ли UI присутствовать подтверждение отмены. [По умолчанию - true]
            IsProgressingVisible = true;
        }

        public string Name
        {
            get { return name; }
        }

        public DateTime DateStart { get; set; }

        public DateTime DateFinished { get; set; }

        /// <summary>
        /// Дружелюбное имя (возможно с версией)
        /// </summary>
        /// <value>Дружелюбное имя (возможно с версией)</value>
        public string FriendlyName
        {
            get { return friendlyName; }
        }

        /// <summary>
        /// Something being progressed
        /// </summary>
        /// <value>Something being progressed</value>
        public bool IsProgressing { get; set; }

        /// <summary>
        /// Can the progress be canceled?
        /// </summary>
        /// <value>Can the progress be canceled?</value>
        public bool IsCancelling
        {
            get { return isCancelling; }
            // One-way latch: while cancelling is allowed any value is stored, but after it has
            // been set to false later assignments are ignored and only the friendly name switches
            // to the saving phase.
            set
            {
                if (isCancelling)
                {
                    isCancelling = value;
                }
                else
                {
                    // Reached on any assignment after cancelling was turned off, including
                    // assigning false again.
                    friendlyName = "Сохранение данных ИСДМ-Рослесхоз";
                }
            }
        }

        /// <summary>
        /// Has the progress been stopped by user mouse click?
        /// </summary>
        /// <value>Has the progress been stopped by user mouse click?</value>
        public bool IsCanceled { get; set; }

        /// <summary>
        /// How much is the progress complete?
        /// <para>0 (zero) means no progress, 100 - finished and wrapping should be removed from list.</para>
        /// </summary>
        /// <value>How much is the progress complete?
        ///     <para>0 (zero) means no progress, 100 - finished and wrapping should be removed from list.</para>
        /// </value>
        public int Progress
        {
            get { return progress; }
            // ChangeProgress is raised only when the value actually changes, so assigning the same
            // percentage twice notifies once.
            set
            {
                if (progress != value)
                {
                    progress = value;

                    if (ChangeProgress != null)
                        ChangeProgress(this, new System.EventArgs());
                }
            }
        }

        public event EventHandler ChangeProgress;

        /// <summary>
        /// Чтобы остановить импорт данных, нужно отправить сообщение в сервис,
        /// который занимается этим процессом на стороне менеджера и в котором
        /// присутствует этот IProgressWrapping.
        /// <para>Сам процесс импорта останавливается в классе IsdmXmlParser (метод ClientContext_OnNotify).</para>
        /// </summary>
        public void Cancel()
        {
            // Builds a message addressed to ManagerISDM whose body is the XML text of a root
            // element holding one empty stop element, then pushes it through the client context.
            try
            {
                var messageHeader = new DataMessageHeader
                {
                    MessageFrom = "Client",
                    MessageTo = "ManagerISDM",
                    MessageSubject = "Client",
                };

                var doc = new XDocument();
                if (doc == null)
                    throw new TorsalinException("Ошибка создания документа");

                var el = new XElement("root");
                if (el == null)
                    throw new TorsalinException("Ошибка создания элемента root");

                var stop = new XElement("stop");
                if (stop == null)
                    throw new TorsalinException("Ошибка создания элемента stop");

                el.Add(stop);
                doc.Add(el);

                var messageBody = new DataMessage
                {
                    MessageHeader = messageHeader,
                    MessageBody = doc.ToString()
                };

                IClientContext context = GetClientContext();
                // The message is wrapped as an Unchanged entity entry with no audit template so
                // that Notify passes it to the server instead of treating it as data to save.
                var entity = new EntityStateEntry(messageBody, System.Data.EntityState.Unchanged, (AuditTemplate)null);
                context.Notify(entity);
            }
            catch (UIException)
            {
                // UIException is already meant for the user, so it is rethrown as is; anything
                // else is logged and turned into a UIException carrying only the message.
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex, true);
                throw new UIException(ex.Message);
            }
        }

        private IClientContext GetClientContext()
        {
            // A null context means the message cannot be sent, so it is reported as a UIException
            // instead of failing later on a null reference.
            IClientContext context = RC.GetContext<YasenOldEntities>();
            if (context == null)
                throw new UIException("Не удалось получить ClientContext");

            return context;
        }

        /// <summary>
        /// Need a notification when regarded operation started
        /// </summary>
        /// <value>Need a notification when regarded operation started</value>
        public bool NotifyWhenStarted { get { return true; } }
        /// <summary>
        /// INTERNAL PURPOSE [FOR USAGE INTERNALLY BY *PROGRESS*] Additional description
        /// </summary>
        /// <value>INTERNAL PURPOSE [FOR USAGE INTERNALLY BY *PROGRESS*] Additional description</value>
        public string SubText { get; set; }
        /// <summary>
        /// INTERNAL PURPOSE [FOR USAGE INTERNALLY BY *PROGRESS*] Is the text critical or just informative
        /// </summary>
        /// <value>INTERNAL PURPOSE [FOR USAGE INTERNALLY BY *PROGRESS*] Is the text critical or just informative</value>
        public bool IsCriticalSubText { get; set; }

        /// <summary>
        /// Стоит ли показывать прогресс-бар с бегающими точками?
        /// </summary>
        public bool IsProgressingVisible { get; set;}
    }
}
