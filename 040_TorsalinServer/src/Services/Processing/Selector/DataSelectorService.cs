/*
 * DataSelectorSubscription is a plain holder for a named query, its type, a condition and the
 * condition's parameters. DataSelectorService resolves its processing center through
 * ProcessingServiceAlpha by ProcessingCenterName and asks that center for a selector. It hands the
 * selector the Configuration element, then forwards Start and Stop and disposes the selector on
 * uninitialization. Configuration is copied into the selector only during InitializeService, so
 * assigning it later does not reach the selector.
 */
using System;
using Torsalin.Common.Logging;

namespace Torsalin.Server.Services.Processing.Selector
{
    public class DataSelectorSubscription
    {
        private string name;
        private string query;
        private string queryType;
        private string queryCondition;
        /// <summary>
        /// A public field that starts as null until a caller assigns a table.
        /// </summary>
        public System.Collections.Hashtable QueryConditionParameters;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        public string QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }

        public string QueryCondition
        {
            get { return queryCondition; }
            set { queryCondition = value; }
        }
    }

    public class DataSelectorService : ServiceBasis
    {
        private string processingCenterName;
        private Logger log;
        private IProcessingCenter processingCenter;
        private IDataSelector dataSelector;
        /// <summary>
        /// A public field that backs Configuration and can also be set directly.
        /// </summary>
        public System.Xml.XmlElement configuration;

        public DataSelectorService()
        {
        }

        public string ProcessingCenterName
        {
            get { return processingCenterName; }
            set { processingCenterName = value; }
        }

        public System.Xml.XmlElement Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        protected override void InitializeService()
        {
            IProcessingCenter processingCenter =
                ProcessingServiceAlpha.GetProcessingCenterByName(this.processingCenterName);
            if (processingCenter == null)
            {
                throw new Exception(
                    "can't find processingCenter with name : " + this.processingCenterName);
            }
            this.processingCenter = processingCenter;
            // The selector comes from the resolved center, so it exists only after a successful
            // lookup.
            this.dataSelector = this.processingCenter.CreateSelector();
            this.dataSelector.Configuration = this.configuration;
        }

        protected override void StartService()
        {
            // No null check here: Start and Stop rely on InitializeService having created the
            // selector.
            dataSelector.Start();
        }

        protected override void StopService()
        {
            dataSelector.Stop();
        }

        protected override void UnInitializeService()
        {
            if (dataSelector != null)
            {
                // Setting the reference to null after Dispose makes a second UnInitializeService
                // skip disposal.
                dataSelector.Dispose();
                dataSelector = null;
            }
            processingCenter = null;
        }
    }
}
