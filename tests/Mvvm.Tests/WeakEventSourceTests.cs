using System.ComponentModel;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace Mvvm.Tests
{
    public class WeakEventSourceTests
    {
        private class Listener
        {
            public PropertyChangedWeakEventSource Source;
            public int Calls;

            public void OnChanged(object sender, PropertyChangedEventArgs e)
            {
                Calls++;
                Source?.Unsubscribe(OnChanged);
            }
        }

        [Fact]
        public void ListenerThatUnsubscribesWhileNotified_LeavesTheNextListenerNotified()
        {
            // A view that stops listening from inside its PropertyChanged handler.
            var source = new PropertyChangedWeakEventSource();
            var leaving = new Listener { Source = source };
            var staying = new Listener();
            source.Subscribe(leaving.OnChanged);
            source.Subscribe(staying.OnChanged);

            source.Raise(this, new PropertyChangedEventArgs("Value"));
            source.Raise(this, new PropertyChangedEventArgs("Value"));

            Assert.Equal(1, leaving.Calls);
            Assert.Equal(2, staying.Calls);
        }
    }
}
