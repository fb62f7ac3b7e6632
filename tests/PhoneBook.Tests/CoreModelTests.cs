/*
 * Checks how Json.NET maps server JSON onto core model types: known enum strings become their
 * members, unknown ones become Unknown, and a null or present ordi sets Subscriber.Order.
 */
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;
using Xunit;

namespace PhoneBook.Tests;

public class CoreModelTests
{
    class ControlHolder
    {
        public ControlState State { get; set; }
        public ExecutionType Type { get; set; }
    }

    [Fact]
    public void ServerEnumsReadKnownValuesAndFallBackToUnknown()
    {
        var known = JsonConvert.DeserializeObject<ControlHolder>("{\"State\":\"ON\",\"Type\":\"EXECUTION\"}");
        Assert.Equal(ControlState.On, known.State);
        Assert.Equal(ExecutionType.Execution, known.Type);

        // Values the enums do not know must not throw; both properties fall back to Unknown
        // instead.
        var unknown = JsonConvert.DeserializeObject<ControlHolder>("{\"State\":\"PAUSED\",\"Type\":\"ARCHIVE\"}");
        Assert.Equal(ControlState.Unknown, unknown.State);
        Assert.Equal(ExecutionType.Unknown, unknown.Type);
    }

    [Fact]
    public void SubscriberOrderFallsBackToZeroWhenNull()
    {
        var subscriber = JsonConvert.DeserializeObject<Subscriber>("{\"id\":\"s1\",\"fio\":\"Иванов\",\"ordi\":null,\"dep_id\":\"d1\"}");
        // A null ordi yields Order 0 instead of failing the conversion to a number.
        Assert.Equal(0, subscriber.Order);
        Assert.Equal("s1", subscriber.ServerId);
        Assert.Equal("d1", subscriber.DepartmentServerId);
        Assert.Equal(7, JsonConvert.DeserializeObject<Subscriber>("{\"ordi\":7}").Order);
    }
}
