/*
 * Implements IRunnable as a task object that carries a data source name, a task state and a pooled
 * time, each stored and returned through get/set properties.
 */
using System;
using System.Web;
using Torsalin.Common.Logging;
using Torsalin.Common.Threading;

namespace Torsalin.Server.Services.DataBase {
    public class CheckDbTask : IRunnable {
        #region private fields
        private Logger log;
        private string name;
        private TaskState state;
        private DateTime pooledTime;
        #endregion      


        #region public  properties
        public string DataSourceName {
            get;
            set;
        }
        #endregion

        #region constructor, destructor

        public CheckDbTask()
            : base() {
        }
        #endregion

        #region public methods

        public void Run() {

        }
        #endregion

        #region IRunnable implemetation
        public string Name {
            get {
                return name;
            }
        }

        /// <summary>
        /// State and PooledTime pass values straight to and from their backing fields with no
        /// checks, so whatever a caller sets is returned unchanged by the next get.
        /// </summary>
        public TaskState State {
            get {
                return state;
            }
            set {
                state = value;
            }
        }

        public DateTime PooledTime {
            get {
                return pooledTime;
            }
            set {
                pooledTime = value;
            }
        }

        #endregion
    }
}
