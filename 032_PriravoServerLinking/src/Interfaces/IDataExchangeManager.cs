/*
 * Declares the server's data exchange surface: sending to an abonent, registering handlers for raw
 * messages, collecting known types, naming data contexts and creating a linking context, and
 * pausing or resuming a timer.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using Priravo.Common.Linking.Interfaces;
using Priravo.Server.Linking.Model;
using System.Collections;
using Data.Linking.Model.Old;

namespace Priravo.Server.Linking.Interfaces
{
    public interface IDataExchangeManager
    {
        /// <summary>
        /// Takes a source number, a target abonent number, the object to send and a string key.
        /// </summary>
        void SendDataToAbonent(int Source, int Abonent, object Obj, string Key);
        /// <summary>
        /// Resends an existing raw message; the channel defaults to null, so callers can leave it
        /// out.
        /// </summary>
        void SendDataToAbonent(TorsalinRawMessage originalMsg, ILinkingChannel channelToSend = null);
        IList<Abonent> HostedAbonents { get; }
        void AddParsingHandler(Action<TorsalinRawMessage> handler);
        void RemoveParsingHandler(Action<TorsalinRawMessage> handler);
        void AddKnownTypes(IEnumerable<Type> types);
        void AddKnownType(Type type);
        IEnumerable<Type> GetKnownTypes();
        /// <summary>
        /// контекст для работы с данными
        /// </summary>
        string LinkingDataContextName { get; }
        String DataDataContextName { get; }
        LinkingEntities CreateContext();
        object MegaLocker { get; set; }

        void PauseTimer();
        void ResumeTimer();
    }
}
