/*
 * Exposes the management server over WCF by forwarding each remote call to realServer after a
 * per-session access check. Calls that act on a named object first fetch it from realServer and
 * then test read or write rights on that instance. Create, unregister and info calls test rights
 * on a type instead. A refused check throws FaultException before anything is forwarded.
 * Forwarding errors are logged, often with the full exception at debug level, and rethrown
 * unchanged so the client sees the original failure. One instance serves every call concurrently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Torsalin.Common.Management;
using Torsalin.Common.Logging;
using Torsalin.Common;
using Torsalin.Common.WCF;

namespace Torsalin.Server.Services.Management
{
    /// <summary>
    /// Server which brokes SOAP requests and passes them to the manageable server (Mediator pattern);
    /// Verifies consumer rights for manageable objects by session. 
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class WCFManagementServer : IRemoteManagementServer
    {
        Logger log;

        /// <summary>
        /// Set once in the constructor and only read afterwards by the calls.
        /// </summary>
        public IManagementServer realServer;

        /// <summary>
        /// Internal constructor: code outside this assembly cannot create one directly, which is
        /// why ManagementServerService builds it around Server.ManagementServer.
        /// </summary>
        internal WCFManagementServer(IManagementServer realServer)
        {
            this.realServer = realServer;

            log = LogManager.GetLogger(this.GetType().FullName);
        }

        #region ManagementServices memebers

        /// <summary>
        /// Registrate object in management server. It becomes manageble.
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="obj">Object which becomes manageable for management server</param>
        /// <param name="session">GUID of session</param>
        public void RegisterManageableObject(string name, object obj, string session)
        {
            // obj has static type object, so the object overload of CanWrite runs even when obj is
            // a Type. A refusal is thrown before the try and is not logged here.
            CanWrite(obj, session);

            try
            {
                // GetMethod finds only a public RegisterManageableObject(string, object) on the
                // runtime type. When one is found it is invoked with name as given, including
                // null. Any exception it throws arrives wrapped in TargetInvocationException, and
                // that wrapper's message is what gets logged.
                System.Reflection.MethodInfo method = realServer.GetType().GetMethod("RegisterManageableObject", new Type[] { typeof(string), typeof(object) });

                // The interface call is reached only when no such public method exists, for
                // example when the interface is implemented explicitly. There a null name is
                // replaced by the object's type full name, so an object of type Sample.Worker
                // registers as "Sample.Worker".
                if (method != null)
                {
                    method.Invoke(realServer, new object[] { name, obj });
                }
                else if (name == null)
                    realServer.RegisterManageableObject(obj.GetType().FullName, obj);
                else
                    realServer.RegisterManageableObject(name, obj);
            }
            catch (Exception ex)
            {
                log.Error("Error registering obj {0} (type {1}). Message: {2}", name, obj.GetType(), ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Unregister manageable object in management server. Object shuts up and does not accept new control requests
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="session">GUID of session</param>
        public void UnregisterManageableObject(string name, string session)
        {
            // typeof(ManageableObject) selects the Type overload, so rights are checked for the
            // ManageableObject type as a whole, not for the object being removed.
            CanWrite(typeof(ManageableObject), session); 
            try
            {
                realServer.UnregisterManageableObject(name);
            }
            catch (Exception ex)
            {
                // Unlike most calls here, only the message is logged, not the full exception at
                // debug level.
                log.Error("Error unregistering object {0}. Message: {1}", name, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Create manageble object
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="className">Class name of object</param>
        /// <param name="session">GUID of session</param>
        /// <returns>Created manageable object</returns>
        public object CreateManageableObject(string name, string className, string session)
        {
            // This overload of Type.GetType returns null instead of throwing when className cannot
            // be resolved. Unless the name is assembly-qualified, it looks only in the calling
            // assembly and mscorlib. The result goes to the check unchanged, while realServer
            // still receives className as a string.
            var objectType = Type.GetType(className);

            CanWrite(objectType, session);
            try
            {
                return realServer.CreateManageableObject(name, className);
            }
            catch (Exception ex)
            {
                log.Error("Error creating manageable object. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        public object CreateManageableObjectWhithParameters(string name, string className, object[] parameters, string session)
        {
            // Same type resolution and check as CreateManageableObject; parameters are handed to
            // realServer without inspection.
            var objectType = Type.GetType(className);

            CanWrite(objectType, session);
            try
            {
                return realServer.CreateManageableObjectWhithParameters(name, className, parameters);
            }
            catch (Exception ex)
            {
                log.Error("Error creating manageable object. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Get list of names of manageble objects
        /// </summary>
        /// <param name="session">GUID of session</param>
        /// <returns>Array of string which are names of manageable objects</returns>
        public string[] GetManageableObjectNames(string session)
        {
            try
            {
                return realServer.GetManageableObjectNames();
            }
            catch (Exception ex)
            {
                log.Error("Error getting manageable object names. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Check if name of manageable object is registered
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="session">GUID of session</param>
        /// <returns>Boolean value of object full name registration.</returns>
        public bool IsRegistered(string name, string session)
        {
            try
            {
                return realServer.IsRegistered(name);
            }
            catch (Exception ex)
            {
                // Only the message is logged here; the exception itself is rethrown to the caller.
                log.Error("Error checking if object is registered. Object name: {0}. Message: {1}", name, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Get information about manageable object
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="session">GUID of session</param>
        /// <returns><see cref="ManageableObjectInfo"/>Information about manageable object</returns>
        public ManageableObjectInfo GetManageableObjectInfo(string name, string session)
        {
            // The Type overload checks read rights for ManageableObjectInfo as a type, so the
            // answer does not depend on which object name is asked for.
            CanRead(typeof(ManageableObjectInfo), session); 
            try
            {
                return realServer.GetManageableObjectInfo(name);
            }
            catch (Exception ex)
            {
                log.Error("Error getting manageable object info. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Get manageable object by it's name. (Please, note, that accesing object itself is dangerous thread-wise. Use it at your own risk).
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="session">GUID of session</param>
        /// <returns>Object.</returns>
        public object GetManageableObject(string name, string session)
        {
            // The lookup runs before the check and outside any try, so a lookup failure reaches
            // the caller unlogged, and the check is then made on the returned instance itself.
            var obj = realServer.GetManageableObject(name);

            CanRead(obj, session); 

            return obj;
        }

        /// <summary>
        /// Get property value of object
        /// </summary>
        /// <param name="name">Name of object.</param>
        /// <param name="propertyName">Name of property</param>
        /// <param name="session">GUID of session</param>
        /// <returns><see cref="Property"/> class object which represents property</returns>
        public Property GetProperty(string name, string propertyName, string session)
        {
            // Same order as GetManageableObject: fetch, read check on the instance, then the
            // object reads the property with realServer passed in.
            var obj = realServer.GetManageableObject(name);

            CanRead(obj, session);
            
            try
            {
                return obj.GetProperty(propertyName, realServer);
            }
            catch (Exception ex)
            {
                log.Error("Error getting property. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="name">Name of object.</param>
        /// <param name="properties">Array of strings which contains list of properties</param>
        /// <param name="session">GUID of session</param>
        /// <returns><see cref="List{Property}"/> </returns>
        public List<Property> GetProperties(string name, string[] properties, string session)
        {
            // properties is passed through unchanged; how null or unknown names are treated is
            // left to the object's GetProperties.
            var obj = realServer.GetManageableObject(name);

            CanRead(obj, session);

            try
            {
                return obj.GetProperties(properties, realServer);
            }
            catch (Exception ex)
            {
                log.Error("Error getting properties. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Set the property value of object
        /// </summary>
        /// <param name="name">Name of object</param>
        /// <param name="property">Property to assign</param>
        /// <param name="session">GUID of session</param>
        public void SetProperty(string name, Property property, string session)
        {
            // Setting a property needs write rights on the fetched instance; a refusal is raised
            // before the try, so it is not logged here.
            var obj = realServer.GetManageableObject(name);

            CanWrite(obj, session);

            try
            {
                obj.SetProperty(property, realServer);
            }
            catch (Exception ex)
            {
                log.Error("Error setting property. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="name">Name of object.</param>
        /// <param name="properties">List of properties to assign</param>
        /// <param name="session">GUID of session</param>
        public void SetProperties(string name, List<Property> properties, string session)
        {
            // Same fetch-then-write-check order as SetProperty, with the whole list handed to the
            // object in one call.
            var obj = realServer.GetManageableObject(name);

            CanWrite(obj, session);

            try
            {
                obj.SetProperties(properties, realServer);
            }
            catch (Exception ex)
            {
                log.Error("Error setting properties. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        /// <summary>
        /// Invokes the operation.
        /// </summary>
        /// <param name="name">Name of object.</param>
        /// <param name="operationName">Name of operation</param>
        /// <param name="parameters">Parameters of operation</param>
        /// <param name="session">GUID of session</param>
        /// <returns>
        /// Result of operation
        /// </returns>
        public object InvokeOperation(string name, string operationName, object[] parameters, string session)
        {
            var obj = realServer.GetManageableObject(name);

            // Invoking an operation counts as a write, so even an operation that only reads needs
            // write rights on the object.
            CanWrite(obj, session);

            try
            {
                return obj.InvokeOperation(operationName, realServer, parameters);
            }
            catch (Exception ex)
            {
                log.Error("Error invoking operation. Message: {0}", ex.Message);
                log.Debug(ex);
                throw;
            }
        }

        public string GetName(string session)
        {
            return realServer.GetName();
        }

        #endregion

        /// <summary>
        /// Checks this instance.
        /// </summary>
        /// <returns>Result of static method <see cref="InstanceRequester.Check"/></returns>
        public bool Check()
        {
            return InstanceRequester.Check();
        }

        /// <summary>
        /// Verifies that the specified session can read the object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="session">The session.</param>
        /// <exception cref="System.ServiceModel.FaultException">"User has no access for managable object read"</exception>
        private void CanRead(object obj, string session)
        {
            // ManageableObject.Session turns the session string into the form the check takes. A
            // false result becomes a FaultException, which WCF returns to the client as a SOAP
            // fault.
            if (!ManageableObject.CheckReadAccess(obj, ManageableObject.Session(session)))
            {
                throw new FaultException("User has no access for managable object read");
            }
        }

        /// <summary>
        /// Verifies that the specified session can write the object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="session">The session.</param>
        /// <exception cref="System.ServiceModel.FaultException">"User has no access for managable object read"</exception>
        private void CanWrite(object obj, string session)
        {
            // Write counterpart of CanRead(object, string), resolving the session the same way
            // before the check.
            if (!ManageableObject.CheckWriteAccess(obj, ManageableObject.Session(session)))
            {
                throw new FaultException("User has no access for managable object read");
            }
        }

        /// <summary>
        /// Verifies that the specified session can read objects of the type.
        /// </summary>
        /// <param name="objType">The type.</param>
        /// <param name="guid">The session.</param>
        /// <exception cref="System.ServiceModel.FaultException">"User has no access for managable object read"</exception>
        private void CanRead(Type objType, string guid)
        {
            // Passes null as the instance and the type as the third argument, so the decision can
            // rest on the type alone.
            if(!ManageableObject.CheckReadAccess(null, ManageableObject.Session(guid), objType))
                throw new FaultException("User has no access for managable object read");
        }

        /// <summary>
        /// Verifies that the specified session can write objects of the type.
        /// </summary>
        /// <param name="objType">The type.</param>
        /// <param name="guid">The session.</param>
        /// <exception cref="System.ServiceModel.FaultException">"User has no access for managable object read"</exception>
        private void CanWrite(Type objType, string guid)
        {
            // Write counterpart of CanRead(Type, string), with the same null instance and type
            // argument.
            if(!ManageableObject.CheckWriteAccess(null, ManageableObject.Session(guid), objType))
                throw new FaultException("User has no access for managable object read");
        }
    }
}
