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
            }
            finally
            {
                RC.Unregister<Torsalin.Interfaces.Environment.IUser>();
            }
        }
    }
}
