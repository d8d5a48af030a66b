/*
 * Mirrors background progress tasks for one client onto the progress wrappings held by the client
 * context. The constructor stores the context and client id, then starts a subscription so that
 * the context reports changed ProgressTask entities back through Update. Update finds the wrapping
 * whose Name equals the task's JobName and copies text, progress and state flags onto it,
 * depending on the task state. CancelTask sends the other direction:
 * StandartProgresWrapping.Cancel calls it, and the cancel request goes to the data service over
 * RPC.
 */
namespace Torsalin.Common.Querying.Progress
{
    using System;
    using System.Linq;

    using Querying;

    /// <summary>
    /// Tracks the changes when tasks are executed in the background.
    /// Updates the progress in the <see cref="IProgressWrapping"/> object
    /// </summary>
    public sealed class ProgressTaskListener : IProgressTaskListener, IContextListener, IClientContextDepended
    {
        /// <summary>
        /// The client id
        /// </summary>
        private readonly string clientId;

        /// <summary>
        /// The context
        /// </summary>
        private readonly IClientContext clientContext;

        /// <summary>
        /// The subscription
        /// </summary>
        private ClientSubscription clientSubscription;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressTaskListener" /> class.
        /// </summary>
        /// <param name="clientContext">The client context.</param>
        /// <param name="clientId">The client id.</param>
        public ProgressTaskListener(IClientContext clientContext, string clientId)
        {
            // Both fields must be set before Start runs, because Start reads clientContext and its
            // filter lambda reads clientId.
            this.clientContext = clientContext;
            this.clientId = clientId;
            ((IClientContextDepended)this).Start();
        }

        /// <summary>
        /// Updates entry.
        /// </summary>
        /// <param name="entry">The entry.</param>
        void IContextListener.Update(EntityStateEntry entry)
        {
            ProgressTask entity = entry.Entity as ProgressTask;

            string jobName = entity.JobName;
            // Only the first wrapping with a matching name is updated, so duplicate names leave
            // later wrappings untouched.
            IProgressWrapping findedWrappin = this.clientContext.ProgresWrapingList.FirstOrDefault(x => x.Name == jobName);

            // A task with no matching wrapping is ignored.
            if (findedWrappin == null)
            {
                return;
            }

            switch (entity.State)
            {
                // Progressing copies progress and clears IsCanceled; on StandartProgresWrapping,
                // setting IsProgressing to true also sets IsProgressingVisible.
                case ProgressState.Progressing:
                    {
                        findedWrappin.SubText               = entity.SubText;
                        findedWrappin.IsCriticalSubText     = entity.IsCriticalSubText;
                        findedWrappin.Progress              = entity.Progress;
                        findedWrappin.IsProgressing         = true;
                        findedWrappin.IsCanceled            = false;
                        break;
                    }

                // Canceled keeps the last progress value and clears the IsCancelling flag that
                // Cancel set.
                case ProgressState.Canceled:
                    {
                        findedWrappin.SubText               = entity.SubText;
                        findedWrappin.IsCriticalSubText     = entity.IsCriticalSubText;
                        findedWrappin.IsCancelling          = false;
                        findedWrappin.IsProgressing         = false;
                        findedWrappin.IsCanceled            = true;
                        break;
                    }

                // Finished copies the final progress and clears all three flags.
                case ProgressState.Finished:
                    {
                        findedWrappin.SubText               = entity.SubText;
                        findedWrappin.IsCriticalSubText     = entity.IsCriticalSubText;
                        findedWrappin.Progress              = entity.Progress;
                        findedWrappin.IsProgressing         = false;
                        findedWrappin.IsCancelling          = false;
                        findedWrappin.IsCanceled            = false;
                        break;
                    }

                // Any other state leaves the wrapping unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Cancel task.
        /// </summary>
        /// <param name="jobName">The job name.</param>
        public void CancelTask(string jobName)
        {
            // The wrapping's flags change only later, when Update receives the Canceled state.
            this.clientContext.DataService.Rpc().CancelProgressTask(jobName);
        }

        void IClientContextDepended.Stop()
        {
        }

        /// <summary>
        /// Starts listener.
        /// </summary>
        void IClientContextDepended.Start()
        {
            // The filter admits only ProgressTask entities whose ClientId equals this listener's
            // id, so other clients' tasks never reach Update.
            ClientSubscription subscription = new ClientSubscription((typeof(TorsalinRepository) as ITargetType).WholeTypeFit<ProgressTask>(f => f.ClientId == this.clientId));
            clientSubscription = subscription;
            // After this call, the context delivers matching changes to IContextListener.Update.
            this.clientContext.AddListener(this, clientSubscription);
        }
    }
}
