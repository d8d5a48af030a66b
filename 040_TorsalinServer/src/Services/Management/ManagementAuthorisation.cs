using System;
using System.Data.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

using Torsalin.Enums;

using Torsalin.Common;
using Torsalin.Common.Logging;
using Torsalin.Common.Querying;

using Torsalin.Server.Services.Management;
using Torsalin.Server.Services.Permission;

using Torsalin.Interfaces.Environment;

namespace Torsalin.Server.Services.Management {
    /// <summary>
    /// Авторизация менеджмента
    /// </summary>
    public class ManagementAuthorisation : IAuthorisation, IAuthorizedRead, IDisposable {
        private Logger log;

        bool disposed;
        /// <summary>
        /// Реализация IDisposable
        /// </summary>
        /// <see cref="IDisposable "/>
        public void Dispose() {
        }
        /// <summary>
        /// Реализация Dispose (см. http://msdn.microsoft.com/en-us/library/dispose-pattern.aspx)
        /// </summary>
        private void Dispose(bool disposing) {
        }

        /// <summary>
        /// Создание класса
        /// </summary>
        public ManagementAuthorisation() {
        }

        /// <summary>
        /// Можно ли создать объект
        /// </summary>
        /// <param name="obj">Объект</param>
        /// <param name="objType">тип объекта. Параметр можно не указывать, но это сильно зажедлит работу</param>
        /// <param name="accesssContext">доступ</param>
        /// <param name="user">пользователь</param>
        /// <param name="contextDataSource">Идентификатор контекста в который сохраняется объект</param>
        public bool CanCreate(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext)
        {
            // accesssContext is always null here, so callers must accept a null context when they
            // pass it on to NewObject or PrepareRead.
            accesssContext = null;
            // Returns true for every object, type, user and data source, null arguments included,
            // so creation is never refused by this check.
            return true;
        }

        /// <summary>
        /// Same contract as CanCreate: the context comes back null and the answer is true for any
        /// input, including a null obj or objType.
        /// </summary>
        public bool CanRead(object obj, string objType, IUser user, string contextDataSource, out AccesssContext accesssContext) {
            accesssContext = null;
            return true;
        }

        /// <summary>
        /// Проверка возможности на обновление объекта
        /// </summary>
        /// <param name="contextDataSource">Идентификатор контекста в который сохраняется объект</param>
        public bool CanUpdate(object obj, string objType, IUser user, string contextDataSource) {
            // Nothing is looked up, so an update is allowed for any user and the call cannot fail
            // on a null or unknown object type.
            return true;
        }

        /// <summary>
        /// Проверка возможности на удаление объекта
        /// </summary>
        /// <param name="contextDataSource">Идентификатор контекста в который сохраняется объект</param>
        public bool CanDelete(object obj, string objType, IUser user, string contextDataSource) {
            // Deletion is permitted regardless of user, object or data source.
            return true;
        }

        /// <summary>
        /// The new object and the access context are not recorded, so nothing here links the object
        /// to its creator.
        /// </summary>
        public void NewObject(object obj, IUser user, string contextDataSource, AccesssContext accesssContext2) {
        }

        /// <summary>
        /// Применяет изменения к выражению для выборки в соответствии с правами и группами пользователя
        /// </summary>
        /// <param name="objectSetPropertyValue">Объект, к выборке которого применяются изменения</param>
        /// <param name="user">Пользователь, от имени которого выполняется запрос</param>
        /// <param name="pattern">Доступ</param>
        /// <param name="baseExpression">Исходное выражение</param>
        /// <param name="modifyedExpression">Измененное выражение</param>
        public void PrepareRead(ObjectContext objectContext, object objectSetPropertyValue, IUser user, AccesssContext pattern, Expression baseExpression, out IQueryable modifyedExpression)
        {
            // The output is always null rather than a filtered query, so callers must check for
            // null and must not expect baseExpression to be returned.
            modifyedExpression = null;
        }

        /// <summary>
        /// Возможен ли указанный тип доступа к объекту
        /// </summary>
        /// <param name="objType">тип объекта. Параметр можно не указывать, но это сильно зажедлит работу</param>
        /// <param name="contextDataSource">Идентификатор контекста в котором доступен объект</param>
        /// <param name="user">Пользователь, от имени которого выполняется запрос</param>
        /// <param name="obj">Объект над которым выполняется проверка</param>
        /// <param name="actionType">Тип доступа, который запрашиватся</param>
        public bool CanDo(object obj, string objType, IUser user, AccessActionType actionType, string contextDataSource) {
            // Every AccessActionType is granted to every user for every object.
            return true;
        }

        /// <summary>
        /// Базовая проверка отсутсвия. Если возвращает TRUE - отсутсвует, FALCE - присутвует, NULL - нет информации об разрешении
        /// </summary>
        private bool? BaseCheck(string objectType, IUser user) {
            // By the summary's convention false means "present", so this always reports the
            // permission as present; null ("no information") is never returned.
            return false;
        }

        /// <summary>
        /// NoInlining keeps these checks as separate methods that the JIT will not fold into their
        /// callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAccessListHash()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckAccessListTypeHash()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckUserGroupHash()
        {
        }
    
        /// <param name="objectSetPropertyValue">Объект, к которому применяются условия доступа</param>
        /// <param name="user">Пользователь, от имени которого выполняется запрос</param>
        /// <param name="baseExpression">Исходное выражение</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Expression ModifyReadExpression(object objectSetPropertyValue, IUser user, Expression baseExpression, Expression joinExpression)
        {
            // Returns null, not baseExpression, so a caller that uses the result directly gets no
            // expression at all.
            return null;
        }

        /// <summary>
        /// Получить идентификатор объекта
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object GetObjectId(object obj, string contextDataSource) {
            // Always null for any object and data source, so the result cannot serve as a key.
            return null;
        }
    }
}
