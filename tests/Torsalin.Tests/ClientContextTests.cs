using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Torsalin.Common.Environment;
using Torsalin.Common.Querying;
using Torsalin.ReferenceCollector;
using Xunit;

namespace Torsalin.Tests
{
    public class ClientContextTests
    {
        // Shapes of a generated data-service client: request/response messages and the
        // (callback, binding, address) constructor.
        [MessageContract(IsWrapped = true)]
        public class GetObjectsRequest
        {
            [MessageBodyMember] public UserInfo user;
            [MessageBodyMember] public string objectTypeString;
            [MessageBodyMember] public object query;
            public GetObjectsRequest(UserInfo user, string objectTypeString, object query) { this.user = user; this.objectTypeString = objectTypeString; this.query = query; }
        }

        [MessageContract(IsWrapped = true)]
        public class GetObjectsResponse
        {
            [MessageBodyMember] public List<object> GetObjectsResult;
        }

        public class FakeDataClient
        {
            public static GetObjectsRequest LastRequest;
            public static string Address;

            public FakeDataClient(InstanceContext callback, Binding binding, EndpointAddress address)
            {
                Address = address.Uri.ToString();
            }

            public GetObjectsResponse GetObjects(GetObjectsRequest request)
            {
                LastRequest = request;
                return new GetObjectsResponse { GetObjectsResult = new List<object> { "fire-1", "fire-2" } };
            }
        }

        public class Fire { }

        [MessageContract(IsWrapped = true)]
        public class LoginRequest
        {
            [MessageBodyMember] public string login;
            [MessageBodyMember] public string password;
            public LoginRequest(string login, string password) { this.login = login; this.password = password; }
        }

        [MessageContract(IsWrapped = true)]
        public class LoginResponse
        {
            [MessageBodyMember] public object LoginResult;
        }

        public class FakeAuthenticationClient
        {
            public static string Address;
            public FakeAuthenticationClient(Binding binding, EndpointAddress address) { Address = address.Uri.ToString(); }

            public LoginResponse Login(LoginRequest request)
            {
                return new LoginResponse { LoginResult = request.password == "secret" ? new User { Login = request.login } : null };
            }
        }

        [Fact]
        public void AuthenticationSignsInThroughTheServiceLoginOperation()
        {
            using (var authentication = new ClientAuthentication(typeof(FakeAuthenticationClient), "net.tcp://127.0.0.1:2666/Intranet/Auth/Auth"))
            {
                Assert.Equal("Operator", authentication.Authenticate("Operator", "secret").Login);
                Assert.Null(authentication.Authenticate("Operator", "wrong"));
            }
            Assert.Equal("net.tcp://127.0.0.1:2666/Intranet/Auth/Auth", FakeAuthenticationClient.Address);
        }

        [Fact]
        public void CreatedContextSendsQueriesThroughTheGeneratedClientMessages()
        {
            RC.Register<Torsalin.Interfaces.Environment.IUser>(new User { Login = "Operator" });
            try
            {
                IClientContext context = CCHelper.CreateContext<FakeDataClient>("net.tcp://127.0.0.1:8733/Context", new object());
                var list = context.GetList(typeof(Fire), "where Area > 5");

                Assert.Equal("net.tcp://127.0.0.1:8733/Context", FakeDataClient.Address);
                Assert.Equal(new object[] { "fire-1", "fire-2" }, list);
                Assert.Equal("operator", FakeDataClient.LastRequest.user.UserName);
                Assert.Equal(typeof(Fire).FullName, FakeDataClient.LastRequest.objectTypeString);
                Assert.Equal("where Area > 5", FakeDataClient.LastRequest.query);
                Assert.Equal(ClientContextState.Empty, ((ClientContext)context).State);

                var typed = context.GetList<string>(new List<Torsalin.Common.Querying.Filters.FilterDescriptor>(), "Abonent.Group");
                Assert.Equal(new[] { "fire-1", "fire-2" }, typed);
                Assert.Equal(new[] { "Abonent.Group" }, ((QueryArgs)FakeDataClient.LastRequest.query).Includes);

                context.GetList<string>(x => x.Length > 2);
                var query = (System.Linq.Expressions.LambdaExpression)FakeDataClient.LastRequest.query;
                Assert.Equal(typeof(System.Data.Objects.ObjectQuery<string>), query.Parameters[0].Type);
                Assert.Contains("Where", query.Body.ToString());
            }
            finally
            {
                RC.Unregister<Torsalin.Interfaces.Environment.IUser>();
            }
        }
    }
}
