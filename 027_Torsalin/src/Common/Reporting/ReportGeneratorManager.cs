namespace Torsalin.Common.Reporting
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;

    using Torsalin.Common.Extensions;
    using Torsalin.Common.Threading;

    public class ReportGeneratorManager : IReportGeneratorManager, IDisposable
    {
        private Executor executor;

        private Torsalin.Common.Threading.ThreadPool threadPool;

        private bool disposed;

        /// <summary>
        /// Not synchronized; registering or unregistering concurrently with lookups or runs is not
        /// guarded.
        /// </summary>
        private readonly List<ReportGeneratorHolder> generators = new List<ReportGeneratorHolder>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGeneratorManager"/> class.
        /// </summary>
        public ReportGeneratorManager()
        {
            // The pool starts a worker for each queued report run, up to 50, and ends idle workers;
            // at most 100 runs wait in its queue.
            this.threadPool = new Torsalin.Common.Threading.ThreadPool(50, 100);

            // The second argument (checkUniqueness) is false: the same task may be queued again.
            this.executor = new Executor(
                this.threadPool,
                false);

            // Started in the constructor, so asynchronous Execute can queue work immediately after
            // construction.
            this.executor.Start();
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Ensures final release subservice resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.executor != null)
                {
                    // Stopping is asynchronous, so Dispose returns before the executor and pool
                    // are released; if the stop faults, both are left undisposed.
                    var executorToStop = this.executor;
                    Task.Factory.StartNew(() => executorToStop.Stop(Timeout.Infinite)).ContinueWith(
                                                           t =>
                                                           {
                                                               if (t.IsFaulted)
                                                               {
                                                                   return;
                                                               }

                                                               this.executor.Dispose();
                                                               this.executor = null;

                                                               this.threadPool.Dispose();
                                                               this.threadPool = null;
                                                           });
                }
            }

            // Set even when the stop is still running, so a second Dispose call never starts
            // another stop.
            this.disposed = true;
        }

        #endregion

        /// <summary>
        /// Регистрация генераторов отчетов
        /// </summary>
        /// <param name="name">Уникальное имя генератора</param>
        /// <param name="groups">Группы</param>
        /// <param name="generator">Генератор отчетов</param>
        public void Register(string name, IEnumerable<string> groups, IReportGenerator generator)
        {
            this.generators.Add(new ReportGeneratorHolder(name, groups, generator));
        }

        /// <summary>
        /// Регистрация генераторов отчетов
        /// </summary>
        /// <param name="name">Уникальное имя генератора</param>
        /// <param name="groups">Группы</param>
        /// <param name="type">Тип (полностью файюизнированное имя)</param>
        public void Register(string name, IEnumerable<string> groups, string type)
        {
            this.generators.Add(new ReportGeneratorHolder(name, groups, type));
        }

        /// <summary>
        /// Регистрация генераторов отчетов
        /// </summary>
        /// <param name="name">Уникальное имя генератора</param>
        /// <param name="type">Тип</param>
        /// <param name="groups">Группы</param>
        public void Register(string name, Type type, params string[] groups)
        {
            // Stored as an assembly-qualified name, so the instance is created lazily on first
            // use, exactly like the string overload.
            this.generators.Add(new ReportGeneratorHolder(name, groups, type.AssemblyQualifiedName));
        }

        /// <summary>
        /// Снятие регистрации генератора отчетов
        /// </summary>
        /// <param name="name">Имя генератора отчетов</param>
        public void Unregister(string name)
        {
            // Removes every holder with that name, since duplicates are possible; an unknown name
            // removes nothing.
            this.generators.RemoveWhere(x => x.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Проверка существования генератора
        /// </summary>
        /// <param name="name">Имя генератора отчетов</param>
        /// <returns></returns>
        public bool Exists(string name)
        {
            // Names compare case-insensitively under the current culture, so the result can differ
            // between cultures.
            return this.generators.Exists(r => r.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Получение списка генераторов отчетов
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IReportGenerator> GetReportGenerators()
        {
            // Reading Generator instantiates every lazily registered type, so one unresolvable
            // type makes the whole list call throw.
            return this.generators.Select(x => x.Generator).ToList();
        }

        /// <summary>
        /// Получение списка генераторов отчетов для группы
        /// </summary>
        /// <param name="group">Имя группы</param>
        /// <returns></returns>
        public IEnumerable<IReportGenerator> GetReportGenerators(string group)
        {
            // Group names also compare case-insensitively under the current culture; the list is
            // copied so later registrations do not change it.
            return
                this.generators.Where(x => x.Groups.Contains(group, StringComparer.CurrentCultureIgnoreCase)).Select(
                                                                                                                    x =>
                                                                                                                    x
                                                                                                                        .Generator)
                    .ToList();
        }

        /// <summary>
        /// Исполнение генератора отчетов синхронно
        /// </summary>
        /// <param name="name">Имя генератора отчетов</param>
        /// <param name="args">Аргументы</param>
        /// <param name="openAfterExecute">Открыть файл после завершения генерации</param>
        public string Execute(string name, Dictionary<string, object> args, bool openAfterExecute = false)
        {
            // Same first-match rule as the asynchronous overload; an unknown name returns null
            // instead of throwing.
            var holder = this.generators.FirstOrDefault(x => x.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            if (holder != null)
            {
                // Runs on the caller's thread and blocks until the generator returns its result
                // path.
                var x = holder.Generator.Execute(args);
                if (openAfterExecute == true)
                {
                    // The shell open is started on a separate task, so Execute returns the path
                    // without waiting for it.
                    Task.Factory.StartNew(InternalShow, x);
                }

                return x;
            }

            return null;
        }

        /// <summary>
        /// Исполнение генератора отчетов асинхронно
        /// </summary>
        /// <param name="name">Имя отчета</param>
        /// <param name="args">Аргументы</param>
        /// <param name="callback">Делегат</param>
        /// <param name="state">Объект состояния</param>
        /// <param name="openAfterExecute">Открыть файл после завершения генерации</param>
        public void Execute(string name, Dictionary<string, object> args, ExecuteReportGeneratorAsyncCallback callback, object state, bool openAfterExecute = false)
        {
            // The first holder with a matching name wins when duplicates are registered, because
            // Register never checks for an existing name.
            var holder = this.generators.FirstOrDefault(x => x.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            // An unknown name is silently ignored, so the callback is never invoked.
            if (holder != null)
            {
                var m = new ReportGeneratorManagerTask(name, holder, args, callback, state, openAfterExecute);
                this.executor.Execute(m);
            }
        }

        public void Cancel(string name)
        {
            // Only tasks still pending in the executor are cancelled; a run already executing is
            // not affected. The name match here is exact and case-sensitive, unlike lookups
            // elsewhere.
            foreach (var runnable in
                executor.PendingTasks.Where(t => t is ReportGeneratorManagerTask && ((ReportGeneratorManagerTask)t).Name == name))
            {
                // Each cancellation waits at most 200 ms.
                executor.Cancel(runnable, waitTimeout: 200);
            }
        }

        private static void InternalShow(object fileName)
        {
            // The path is handed to the shell, so the file opens with whatever program is
            // associated with its extension.
            Process.Start(fileName.ToString());
        }

        /// <summary>
        /// Объект управления ресурсами отчета
        /// </summary>
        private class ReportGeneratorManagerTask : IRunnable
        {
            private object holder;

            private Dictionary<string, object> args;

            private object callback;

            private object state;

            private bool openAfterExecute;

            /// <summary>
            /// Initializes a new instance of the <see cref="ReportGeneratorManagerTask"/> class.
            /// </summary>
            /// <param name="name">Имя отчета</param>
            /// <param name="holder">Генератор отчетов</param>
            /// <param name="args">Аргументы</param>
            /// <param name="callback">Делегат обратного вызова по окончанию отчета</param>
            /// <param name="state">Объект состояния</param>
            /// <param name="openAfterExecute">Открыть файл после завершения генерации</param>
            public ReportGeneratorManagerTask(
                string name,
                ReportGeneratorHolder holder,
                Dictionary<string, object> args,
                ExecuteReportGeneratorAsyncCallback callback,
                object state,
                bool openAfterExecute = false)
            {
                this.Name = name;
                this.holder = holder;
                this.args = args;
                this.callback = callback;
                this.state = state;
                this.openAfterExecute = openAfterExecute;
                // Not yet given to the pool; the pool marks it Pooled.
                this.State = TaskState.Unknown;
            }

            /// <summary>
            /// Имя отчета
            /// </summary>
            public string Name { get; private set; }

            #region Implementation of IRunnable

            /// <summary>
            /// Runs the generator on the pool thread; the callback gets its result path or its
            /// error on that thread.
            /// </summary>
            public void Run()
            {
                string result = null;
                Exception error = null;
                try
                {
                    result = ((ReportGeneratorHolder)this.holder).Generator.Execute(this.args);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                ((Action<string, Exception>)(
                                                                       (g, e) =>
                                                                       {
                                                                           if (this.callback != null)
                                                                           {
                                                                               ((ExecuteReportGeneratorAsyncCallback)this.callback)(g, e);
                                                                           }

                                                                           // The file is opened only when the report produced a
                                                                           // non-empty path and no error; the callback is
                                                                           // always invoked first, whether or not it succeeded.
                                                                           if (this.openAfterExecute == true && string.IsNullOrEmpty(g) == false && e == null)
                                                                           {
                                                                               // Opening runs on a separate task so a slow or
                                                                               // failing shell launch does not hold the worker
                                                                               // thread or the generator's completion path.
                                                                               Task.Factory.StartNew(InternalShow, g);
                                                                           }
                                                                       }))(result, error);
            }

            public TaskState State { get; set; }

            public DateTime PooledTime { get; set; }

            #endregion
        }

        /// <summary>
        /// Вспомогательный класс для хранения генераторов отчетов
        /// </summary>
        private class ReportGeneratorHolder
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ReportGeneratorHolder"/> class.
            /// </summary>
            /// <param name="name">Имя генератора</param>
            /// <param name="groups">Группы</param>
            /// <param name="generator">Генератор</param>
            public ReportGeneratorHolder(string name, IEnumerable<string> groups, IReportGenerator generator)
            {
                this.Name = name;
                // Groups are copied, so later changes to the caller's sequence have no effect; a
                // null sequence throws here.
                this.Groups = groups.ToList();
                this.Type = generator.GetType().AssemblyQualifiedName;
                this.generator = generator;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ReportGeneratorHolder"/> class.
            /// </summary>
            /// <param name="name">Имя генератора</param>
            /// <param name="groups">Группы</param>
            /// <param name="type">Тип</param>
            public ReportGeneratorHolder(string name, IEnumerable<string> groups, string type)
            {
                this.Name = name;
                this.Type = type;
                this.Groups = groups.ToList();
            }

            /// <summary>
            /// Имя генератора
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Группы генератора
            /// </summary>
            public IList<string> Groups { get; private set; }

            /// <summary>
            /// Тип генератора
            /// </summary>
            public string Type { get; private set; }

            /// <summary>
            /// Генератор
            /// </summary>
            public IReportGenerator Generator
            {
                get
                {
                    // Holders registered by type name start without an instance; the first read of
                    // Generator creates it, so an unresolvable type fails on first use, not at
                    // registration.
                    if (this.generator == null)
                    {
                        CreateGenerator();
                    }

                    return (IReportGenerator)this.generator;
                }
            }

            /// <summary>
            /// Создание генератора по указанному типу <see cref="Type"/>
            /// </summary>
            private void CreateGenerator()
            {
                // Type.GetType only finds assembly-qualified names or types in mscorlib and the
                // executing assembly; the second lookup tries every loaded assembly with the plain
                // name.
                var t = Querying.DataContextUtils.typeByName(this.Type);

                // If the type name resolves in neither lookup, t is null here and CreateInstance
                // throws; a successful instance is cached, so the lookup runs once per holder.
                this.generator = (IReportGenerator)Activator.CreateInstance(t);
            }

            private object generator;
        }
    }
}
