/*
 * Runs an action against an ISynchronizeInvoke target on its owning thread, either waiting for it
 * with InvokeEx or queuing it with BeginInvokeEx.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvtaDex.DeviceInterface
{
    public static class GenericExtensions
    {
        public static void InvokeEx<T>(this T @this, Action<T> action)
            where T: ISynchronizeInvoke
        {
            if ( @this == null || action == null ) return;

            // Off the owning thread, the action is marshalled only if the target is a Control that
            // is not disposed; otherwise it is dropped, and marshalling errors are written to the
            // console.
            if ( @this.InvokeRequired ) {

                try {
                    Control ctrl = @this as Control;

                    if ( ctrl == null || ctrl.IsDisposed )
                        return;

                    @this.Invoke(action, new object[] { @this });
                }

                catch ( Exception hata ) {
                    Console.WriteLine(hata);
                }

            } else {

                // On the owning thread the action runs directly, so its exceptions reach the
                // caller.
                action(@this);
            }
        }

        public static void BeginInvokeEx<T>(this T @this, Action<T> action)
            where T : ISynchronizeInvoke
        {
            if ( @this == null || action == null ) return;

            if ( @this.InvokeRequired ) {

                try {
                    Control ctrl = @this as Control;

                    if ( ctrl == null || ctrl.IsDisposed )
                        return;
                    // Returns without waiting, so exceptions thrown later inside the action are
                    // not caught here.
                    @this.BeginInvoke(action, new object[] { @this });
                }

                catch ( Exception hata ) {
                    Console.WriteLine(hata);
                }

            } else {

                action(@this);
            }
        }
    }
}
