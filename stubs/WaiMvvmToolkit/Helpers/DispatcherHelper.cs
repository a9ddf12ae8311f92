/*
 * Stand-in for the MVVM toolkit (not the real one): the dispatcher of the UI thread.
 */
using System.Windows.Threading;

namespace WaiMvvmToolkit.Helpers
{
    public static class DispatcherHelper
    {
        public static Dispatcher UiDispatcher { get; private set; }

        public static void Initialize()
        {
            UiDispatcher = Dispatcher.CurrentDispatcher;
        }
    }
}
