/*
 * Checks how Messenger treats a listener that removes itself during a broadcast: that call still
 * goes on to the other listener, and later broadcasts skip the removed one.
 */
using System.Collections.Generic;
using Xunit;

public class MessengerTests
{
    [Fact]
    public void AListenerRemovingItselfDuringABroadcastIsStillCalledOnceAndThenNoMore()
    {
        List<string> calls = new List<string>();
        Callback<int> first = null;
        first = n =>
        {
            calls.Add("first " + n);
            Messenger.RemoveListener<int>("TEST_SELF_REMOVE", first);
        };
        Callback<int> second = n => calls.Add("second " + n);
        Messenger.AddListener<int>("TEST_SELF_REMOVE", first);
        Messenger.AddListener<int>("TEST_SELF_REMOVE", second);

        Messenger.Broadcast<int>("TEST_SELF_REMOVE", 1);
        Messenger.Broadcast<int>("TEST_SELF_REMOVE", 2);

        Assert.Equal(new[] { "first 1", "second 1", "second 2" }, calls);
        Messenger.RemoveListener<int>("TEST_SELF_REMOVE", second);
        // Update runs before the last broadcast; the count staying at 3 afterwards shows that a
        // broadcast with no listeners calls nothing.
        Messenger.Update();
        Messenger.Broadcast<int>("TEST_SELF_REMOVE", 3);   // nobody listens: nothing happens
        Assert.Equal(3, calls.Count);
    }
}
