namespace Priravo.Controls.Model
{
    using System;

    using Data.Galretia.Model.Old;

    using Torsalin;
    using Torsalin.Interfaces.Environment;

    /// <summary>
    /// The queue decorator.
    /// </summary>
    internal class QueueDecorator
    {
        #region Fields

        /// <summary>
        /// The queue type.
        /// </summary>
        private readonly QueueKind queueType;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QueueDecorator"/> class.
        /// </summary>
        /// <param name="queue">
        /// The queue.
        /// </param>
        /// <param name="ab">
        /// The abonent.
        /// </param>
        /// <param name="user">
        /// The user.
        /// </param>
        /// <param name="queueType">
        /// The queue type.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Если очередь пустая или если у очереди нет адрессата сообшения нет.
        /// </exception>
        public QueueDecorator(C_Queue queue, C_Abonent ab, User user, QueueKind queueType, string fullText = null, bool fileAttached = false)
        {
            // Message text and attachment flag are stored before the checks, but a throw discards
            // the instance anyway.
            this.MessageText = fullText;
            this.IsFileAttached = fileAttached;

            // ArgumentException rather than ArgumentNullException is thrown for both null queue
            // and null abonent.
            if (queue == null)
            {
                throw new ArgumentException("Queue ==null");
            }

            this.Queue = queue;

            if (ab == null)
            {
                throw new ArgumentException("Abonent ==null");
            }

            this.Abonent = ab;
            // user may be null; UserName then falls back to the current login.
            this.User = user;
            this.queueType = queueType;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the queue.
        /// </summary>
        public C_Queue Queue { get; private set; }

        /// <summary>
        /// Gets or sets the abonent.
        /// </summary>
        public C_Abonent Abonent { get; private set; }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        public User User { get; private set; }

        /// <summary>
        /// Gets the abonent name.
        /// </summary>
        public string AbonentName
        {
            get
            {
                // A blank nick falls back to the full name, which may itself be null.
                if (!string.IsNullOrWhiteSpace(this.Abonent.cNick))
                {
                    return this.Abonent.cNick;
                }

                return this.Abonent.cName;
            }
        }

        /// <summary>
        /// Gets the msg type name.
        /// </summary>
        public string MsgTypeName
        {
            get
            {
                // A queue entry with no message type shows a fixed placeholder rather than
                // throwing.
                if (this.Queue.C_MessageType == null)
                {
                    return "Неопределенный тип";
                }

                if (!string.IsNullOrWhiteSpace(this.Queue.C_MessageType.cName))
                {
                    return this.Queue.C_MessageType.cName;
                }

                // With no readable type name, the table name is shown instead.
                return this.Queue.C_MessageType.cTable;
            }
        }

        /// <summary>
        /// Gets the queue type.
        /// </summary>
        public QueueKind QueueType
        {
            get
            {
                return this.queueType;
            }
        }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get
            {
                if (this.User == null)
                {
                  // The fallback resolves IUser from the global reference collector on every read,
                  // so it shows whoever is logged in now, not who queued the message.
                  return Torsalin.ReferenceCollector.RC.Get<IUser>().Login;  
                }

                return this.User.Login;
            }
        }

        /// <summary>
        /// Текст сообщения
        /// </summary>
        public string MessageText { get; private set; }

        /// <summary>
        /// Вложен ли файл к этому сообщению
        /// </summary>
        public bool IsFileAttached { get; private set; }

        #endregion
    }
}
