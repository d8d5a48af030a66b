/*
 * Checks logins against account roles in the permission database. When no data source is set, it
 * hands the check to a lazily created BackdoorAuthentication. It can also list the executor and
 * administrator accounts as users. DongleAuthenticate turns a byte block into bind settings, finds
 * or registers the matching dongle in the dongle database, and records it in an XML binding file
 * under the configured dongle folder. The file is saved only after the database changes have been
 * submitted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torsalin.Server.Services.Permission;
using Torsalin.Interfaces.Environment;
using Torsalin.Enums;
using Data.Dongle.Services;
using Torsalin.Common.Logging;
using Data.Dongle.Model;
using System.IO;
using Data.Dongle.Helpers;
using Data.Permission.Model;
using Data.Permission.Services;
using Data.Permission.Services.Context;

namespace Torsalin.Permission
{
    public class BaseAuthentication : MarshalByRefObject, IAuthentication
    {
        private IAuthentication backdoorAuthentication = null;
        private string dataSource = string.Empty;
        private DongleFilesSourceService dongleFiles;
        private string ac = string.Empty;
        private Logger log;

        private string efFactoryName
        {
            get
            {
                return "PermissionContext";
            }
        }

        /// <summary>
        /// The value is kept in the field ac and read on each DongleAuthenticate call, which builds
        /// a new file service from it.
        /// </summary>
        public string DonglesPath
        {
            get { return ac; }
            set { ac = value; }
        }

        public BaseAuthentication(string dataSource)
        {
            this.log = new Logger("BaseAuthentication");
            this.dataSource = dataSource;
        }

        #region Implementation of IAuthentication

        //Проверка аккаунта по хеш-коду пароля. Используется через сервис, чтобы не передавать пароль
        public virtual IUser Authenticate(string login, string password)
        {
            // A null or empty data source never reaches the database; the backdoor check is used
            // instead, and it receives the plain password as its hash argument.
            if (dataSource == null || dataSource == string.Empty)
            {
                return BackdoorAuthenticateByHash(login, password);
            }

            PermissionDataContext context = new PermissionDataContext(this.dataSource);
            // The password argument is compared as given with the stored Password column, exactly
            // as in AuthenticateByHash.
            var query = context.AccountRoles.Where(a => a.UserName == login && a.Password == password);
            if (query != null && query.Count() > 0)
            {
                // Single throws if more than one account has the same login and password.
                var account = query.Single();
                // A child account resolves to its parent role's user record; an account with no
                // parent uses its own Id. The wrapper still carries the child's own Id, page name
                // and role.
                Guid roleId = account.ParentRole != null ? account.ParentRole.Id : account.Id;

                User user = (from item in context.UserRoles where item.Id == roleId select item.User).FirstOrDefault();
                if (user == null) return null;

                return new UserWrapper(user) { AccountRoleId = account.Id, PageName = account.PageName, Role = account.UserRole };
            }
            else
            {
                return null;
            }
        }

        public string DongleAuthenticate(byte[] data)
        {
            dongleFiles = new DongleFilesSourceService(this.DonglesPath);

            using (DongleDataContext context = new DongleDataContext(this.dataSource))
            {
                // If the binding file is missing, an empty one is created and saved, then read
                // back, so the later edits work on the stored copy.
                var file = dongleFiles.GetDonglesBindingByUrl(@"Authentication\dongles.xml");
                if (file == null)
                {
                    file = new DongleFile(@"Authentication\dongles.xml");
                    dongleFiles.SaveDonglesBinding(file);
                    file = dongleFiles.GetDonglesBindingByUrl(@"Authentication\dongles.xml");
                }

                BindSettings bs = DataConverter.BytesToBindSettingsStructure(data);

                Dongle client;

                // A count of zero skips the address lookup and always inserts a new active dongle.
                // It takes Address1 and a count of 1000; for example, Address1 = 7 adds dongle 7
                // with count 1000 and returns "7".
                if (bs.Count == 0)
                {
                    client = new Dongle
                    {
                        IsActive = true,
                        Name = "Клиент",
                        Address = bs.Address1,
                        Count = 1000,
                        DateBlock = null
                    };
                    context.Dongle.InsertOnSubmit(client);
                    file.File.Dongles.Add(new HardLockKey() { Address = (int)client.Address, Count = (int)client.Count, DateBlock = client.DateBlock });
                }
                else
                {
                    // Any of the six addresses can match, but only an active dongle qualifies.
                    // When several match, the first row returned wins.
                    client = (from item in context.Dongle
                              where item.IsActive &&
                                  (item.Address == bs.Address1 ||
                                  item.Address == bs.Address2 ||
                                  item.Address == bs.Address3 ||
                                  item.Address == bs.Address4 ||
                                  item.Address == bs.Address5 ||
                                  item.Address == bs.Address6)
                              select item).FirstOrDefault();
                    if (client == null)
                    {
                        // An unknown dongle is stored with Address1 and with the count and block
                        // date taken from the bind settings.
                        client = new Dongle
                        {
                            IsActive = true,
                            Name = "Клиент",
                            Address = bs.Address1,
                            Count = bs.Count,
                            DateBlock = bs.DateBlock
                        };
                        context.Dongle.InsertOnSubmit(client);
                        file.File.Dongles.Add(new HardLockKey() { Address = (int)client.Address, Count = (int)client.Count, DateBlock = client.DateBlock });
                    }
                    else
                    {
                        // A known dongle is also appended to the file list, so every call adds one
                        // entry, even for an address already listed.
                        file.File.Dongles.Add(new HardLockKey() { Address = (int)client.Address, Count = (int)client.Count, DateBlock = client.DateBlock });
                    }
                }

                // Database changes are submitted before the file is saved, so a failed submit
                // leaves the binding file untouched.
                context.SubmitChanges();
                dongleFiles.SaveDonglesBinding(file);

                return client.Address.ToString();
            }
        }

        public IList<IUser> GetUsers()
        {
            // Unlike the authenticate methods, there is no backdoor fallback here; an empty list
            // is returned.
            if (dataSource == null || dataSource == string.Empty)
            {
                return new List<IUser>();
            }

            PermissionDataContext context = new PermissionDataContext(this.dataSource);
            var query = context.AccountRoles.Where(p => p.UserRole == UserRole.Executor ||
                                                        p.UserRole == UserRole.Administrator ||
                                                        p.UserRole == UserRole.GuestAdministrator);
            if (query != null && query.Count() > 0)
            {
                var accounts = query.AsEnumerable();
                return new List<IUser>(
                            accounts.Select(
                                item => new UserWrapper(
                                            (from user in context.UserRoles where user.Id == ((item.ParentRole == null) ? item.Id : item.ParentRole.Id) select user.User).Single()
                                        ) { AccountRoleId = item.Id, PageName = item.PageName, Role = item.UserRole, Login = item.UserName, Password = item.Password }
                                        )
                            ).OrderBy(item => item.Login).ToList<IUser>();
            }
            else
            {
                return new List<IUser>();
            }
        }

        public IUser AuthenticateByHash(string login, string enCodePass)
        {
            if (dataSource == null || dataSource == string.Empty)
            {
                return BackdoorAuthenticateByHash(login, enCodePass);
            }

            PermissionDataContext context = new PermissionDataContext(this.dataSource);
            var query = context.AccountRoles.Where(a => a.UserName == login && a.Password == enCodePass);
            if (query != null && query.Count() > 0)
            {
                var account = query.Single();
                // The same lookup as Authenticate: a parent role's Id when there is a parent, else
                // the account's own Id. A missing user record gives null, not an exception.
                Guid userId = account.ParentRole != null ? account.ParentRole.Id : account.Id;

                User user = (from item in context.UserRoles where item.Id == userId select item.User).FirstOrDefault();
                if (user == null) return null;

                return new UserWrapper(user) { AccountRoleId = account.Id, PageName = account.PageName, Role = account.UserRole };
            }
            else
            {
                return null;
            }
        }

        #endregion

        private IUser BackdoorAuthenticateByHash(string login, string enCodePass)
        {
            // The fallback instance is created on first use and then reused by both authenticate
            // methods.
            if (backdoorAuthentication == null)
            {
                backdoorAuthentication = new BackdoorAuthentication();
            }
            return backdoorAuthentication.AuthenticateByHash(login,enCodePass);
        }
    }
}
