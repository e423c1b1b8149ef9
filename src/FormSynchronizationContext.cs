using System.Threading;
using System.Windows.Forms;

namespace AudioSync
{
    /// <summary>
    /// Runs what an await posts on the thread of the window that it was made for. Mono's
    /// WindowsFormsSynchronizationContext posts everything to the first UI thread, whose message
    /// loop has ended once the language menu has opened a new window on a thread of its own, and
    /// Mono installs that context again at the start of every message loop. So Main turns that
    /// off, and each AudioSync window installs this one on its own thread in its Load handler.
    /// </summary>
    class FormSynchronizationContext : SynchronizationContext
    {
        private Control control;

        public FormSynchronizationContext(Control control)
        {
            this.control = control;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            control.BeginInvoke(d, state);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            control.Invoke(d, state);
        }
    }
}
