// Test-only stand-in for WPF's WindowsBase (System.Windows.Threading): the dispatcher members that
// SnmpManager uses to report an answer, so it runs in a test on Linux.
namespace System.Windows.Threading
{
    /// <summary>
    /// An object bound to a dispatcher.
    /// </summary>
    public abstract class DispatcherObject
    {
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    /// <summary>
    /// Runs work for the one thread of a test: Invoke runs it at once on the calling thread.
    /// </summary>
    public sealed class Dispatcher
    {
        public void Invoke(Action callback)
        {
            callback();
        }
    }
}
