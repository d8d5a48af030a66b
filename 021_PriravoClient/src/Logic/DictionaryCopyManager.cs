/*
 * Sends dictionary copy and dictionary check requests to a message processing center and routes
 * the replies, which arrive asynchronously, back to a callback for each request. Initialize must
 * run first: it builds the list of dictionaries that can be copied and subscribes to messages
 * addressed to "Settings" from the processing center. Each request stores its callback under a key
 * made of a year and a new task id, in a dictionary guarded by a lock. Update rebuilds that key
 * from the reply's Year and TaskId attributes, removes the entry and invokes the callback. The
 * remaining Get methods read the reply XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Priravo.Client.Model;
using Priravo.Common.Interfaces;
using Priravo.Common.Model;
using Torsalin.Common.Querying;
using Torsalin.Exceptions;
using Torsalin.Interfaces.Logging;
using Torsalin.MetaData.Interfaces;
using Torsalin.ReferenceCollector;
using Data.Galretia.Model.Old;
using System.Diagnostics;

namespace Priravo.Client.Logic
{
    public sealed class DictionaryCopyManager : IContextListener, IDisposable
    {
        #region Fields

        /// <summary>
        /// Holds callbacks that are waiting for a reply, keyed "year_taskId". An entry is removed
        /// by the first reply that matches it, so a later reply with the same key is dropped.
        /// </summary>
        private readonly Dictionary<string, Action<int, XElement>> callbacks = new Dictionary<string, Action<int, XElement>>();
        private ClientSubscription subscription;
        #endregion

        #region Properties

        public ObservableCollection<DictionaryCopyModel> DictionariesToCopy { get; private set; }
        #endregion

        #region Methods
        public void Initialize()
        {
            IClientContext context = RC.GetContext<YasenOldEntities>();
            IGenUIConfigurationManager uiCfgMan = (IGenUIConfigurationManager)context;
            // GetIsCopyingFailed searches this list to add a dictionary's native name to its error
            // text, so a failed dictionary that is not listed here is reported without a name.
            DictionariesToCopy = new ObservableCollection<DictionaryCopyModel>
            {
                new DictionaryCopyModel(uiCfgMan.GetDOD("Okrug"), true),
                new DictionaryCopyModel(uiCfgMan.GetDOD("Ter"), true),
                new DictionaryCopyModel(uiCfgMan.GetDOD("PeopleType"), true),
                new DictionaryCopyModel(uiCfgMan.GetDOD("TechnicType"), true),
                new DictionaryCopyModel(uiCfgMan.GetDOD("ALO"), true),
                new DictionaryCopyModel(uiCfgMan.GetDOD("Leshoz"), true),
                new DictionaryCopyModel(uiCfgMan.GetDOD("LeshozPart"), false),
                new DictionaryCopyModel(uiCfgMan.GetDOD("Leaseholder"), false),
                new DictionaryCopyModel(uiCfgMan.GetDOD("FireFightingFormation"), false),
                new DictionaryCopyModel(uiCfgMan.GetDOD("FireFightingFormationToPeopleType"), false),
                new DictionaryCopyModel(uiCfgMan.GetDOD("Meteostation"), true)
            };

            subscription =
                new ClientSubscription(this);
            // Only messages from the processing center addressed to Settings reach Update, which
            // expects each entity to be a DataContractMessage with an XElement body.
            subscription.SetQuery<DataContractMessage>(
                q => q.Where(
                    s =>
                    s.MessageHeader.MessageTo == "Settings" &&
                    s.MessageHeader.MessageFrom == "MessageDrivenProcessingCenter.Yasen"));

            context.Subscribe(subscription);
        }

        public void CheckDictionariesForYear(int year, Action<int, XElement> callback)
        {
            Guid taskId = Guid.NewGuid();

            // The callback is registered before the message is sent, so even a reply that comes
            // back at once finds it. The same SyncRoot lock is taken in Update.
            lock (((ICollection)callbacks).SyncRoot)
            {
                // For year Y and task id T the key is "Y_T". Update builds the same string from
                // the reply, so the reply's Year attribute must carry this year.
                string key = string.Format("{0}_{1}", year, taskId);
                callbacks[key] = callback;
            }

            var request = new DictionariesCopyRequest
            {
                TestDictionariesForYearOnly = true,
                DestYear = year,
                ClientIdent = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture),
                TaskId = taskId.ToString(),
                TerCodes = string.Join(",", ReportFiltersDataProvider.GetTers(year).Select(x => x.ter1))
            };

            // UIException and TorsalinException pass through unchanged. Any other failure is
            // logged and wrapped in a TorsalinException.
            try
            {
                RC.GetContext<YasenOldEntities>().SendMessage("MessageDrivenProcessingCenter.Yasen", "Settings", "DictionariesCopyRequest", request);
            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                throw new TorsalinException("Ошибка копирования справочников", ex);
            }
        }
        
        public void Update(EntityStateEntry entry)
        {
            try
            {
                // If the cast fails or an attribute is missing, the catch below logs the exception
                // and no callback runs.
                XElement message = (XElement)((DataContractMessage) entry.Entity).MessageBody;
                int year = int.Parse(message.Attribute("Year").Value);
                string taskId = message.Attribute("TaskId").Value;
                string key = string.Format("{0}_{1}", year, taskId);

                Action<int, XElement> callback;
                lock (((ICollection)callbacks).SyncRoot)
                {
                    // A reply whose key is not registered, such as one meant for another request
                    // or one already handled, is ignored.
                    if (!callbacks.ContainsKey(key)) return;

                    callback = callbacks[key];
                    callbacks.Remove(key);
                }

                // The callback runs asynchronously, outside the lock, so Update returns without
                // waiting for it.
                callback.BeginInvoke(year, message, null, null);
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
            }
        }

        public void Dispose()
        {
            try
            {
                // A failure to unsubscribe is logged, but only when a logger can be obtained, and
                // is never rethrown.
                RC.GetContext<YasenOldEntities>().Unsubscribe(subscription);
            }
            catch (Exception ex)
            {
                ILog log = RC.Get<ILog>();
                if (log != null)
                    log.Error(ex);
            }
        }

        public void CopyDictionaries(int sourceYear, int destYear, IEnumerable<DictionaryCopyModel> copyDictionaries, Action<int, XElement> callback)
        {
            Guid taskId = Guid.NewGuid();
            IPriravoAssociation association = RC.Get<IPriravoAssociation>();
            var request = new DictionariesCopyRequest
            {
                TestDictionariesForYearOnly = false,
                SourceYear = sourceYear,
                DestYear = destYear,
                ClientIdent = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture),
                CopyAllDictionaries = false,
                TaskId = taskId.ToString(),
                TerCodes = association.SubjectCode
            };
            // Each chosen dictionary is sent as the full name of its type. The Type values in the
            // reply are matched against these names without regard to case.
            copyDictionaries.Select(x => x.Dod.Type.FullName).ToList().ForEach(x => request.DictionariesToCopy.Add(x));

            lock(((ICollection)callbacks).SyncRoot)
            {
                // The key uses destYear, so the reply's Year attribute must hold the destination
                // year.
                string key = string.Format("{0}_{1}", destYear, taskId);
                callbacks[key] = callback;
            }

            try
            {
                RC.GetContext<YasenOldEntities>().SendMessage("MessageDrivenProcessingCenter.Yasen", "Settings", "DictionariesCopyRequest", request);
            }
            catch (UIException)
            {
                throw;
            }
            catch (TorsalinException)
            {
                throw;
            }
            catch (Exception ex)
            {
                RC.Get<ILog>().Error(ex);
                throw new TorsalinException("Ошибка копирования справочников", ex);
            }
        }

        public bool GetIsDictionariesFilled(XElement xml)
        {
            // Returns true only when every child element has IsExist equal to "true". An element
            // with no children gives true, and a child without IsExist throws.
            return xml.Elements().All(x => x.Attribute("IsExist").Value == "true");
        }

        public bool GetIsCopyingSucceed(XElement xml)
        {
            // Compares exactly with "Copied". If OverallResult is missing, this throws.
            return xml.Attribute("OverallResult").Value == "Copied";
        }

        public bool GetIsCopyingFailed(XElement xml, out string result)
        {
            result = string.Empty;
            // For example, two failed Dictionary elements, one whose Type matches a listed
            // dictionary, give the first error followed by that dictionary's name, a newline, then
            // the second error and a newline. Failures with an empty Type add nothing, so if every
            // failure has one the method returns false.
            IEnumerable<XElement> errors = xml.Elements("Dictionary").Where(b => b.Attribute("Result").Value == "Failed");
            var collectedErrors = errors.Select(c => new { type = c.Attribute("Type").Value, error = c.Attribute("Error").Value }).ToList();
            foreach(var elem in collectedErrors)
            {
                string dodMsk = null;
                if((!string.IsNullOrEmpty(elem.type)))
                {
                    var dodLocal = DictionariesToCopy.FirstOrDefault(a => a.Dod.Type.FullName.ToUpperInvariant() == elem.type.ToUpperInvariant());
                    if(dodLocal != null)
                    {
                        dodMsk = string.Format(" Справочник \"{0}\".", dodLocal.Dod.NativeName);
                    }
                    result = string.Format("{0}{1}{2}{3}", result, elem.error, dodMsk, Environment.NewLine);
                }
            }
            return !string.IsNullOrEmpty(result);
        }

        public bool GetIsCopyingInProgress(XElement xml)
        {
            // Like GetIsCopyingSucceed, this needs an OverallResult attribute and compares it
            // exactly.
            return xml.Attribute("OverallResult").Value == "CopyInProgress";
        }
        #endregion
    }
}
