using Client.Utils;
using Xunit;

namespace zalroVexPro.Tests
{
    public class MessengerTests
    {
        [Fact]
        public void BroadcastReachesItsListenerAndAnotherSignatureIsRefused()
        {
            int received = 0;
            Callback<int> listener = value => received = value;
            Messenger<int>.AddListener("test_evt_value_changed", listener);
            try
            {
                Messenger<int>.Broadcast("test_evt_value_changed", 7, MessengerMode.DONT_REQUIRE_LISTENER);
                Assert.Equal(7, received);

                Assert.Throws<MessengerInternal.ListenerException>(() => Messenger.AddListener("test_evt_value_changed", () => { }));
                Assert.Throws<MessengerInternal.BroadcastException>(() => Messenger<string>.Broadcast("test_evt_value_changed", "7", MessengerMode.DONT_REQUIRE_LISTENER));
            }
            finally
            {
                Messenger<int>.RemoveListener("test_evt_value_changed", listener);
            }
        }
    }
}
