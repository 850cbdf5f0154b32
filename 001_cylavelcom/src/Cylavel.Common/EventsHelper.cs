/*
 * Raises delegates one listener at a time through reflection, catching and discarding any
 * exception a listener throws, so the remaining listeners still run and the caller never sees a
 * handler failure. The FireEvent extensions serve EventHandler and EventHandler<E> events with a
 * sender and event arguments. UnsafeFire takes any delegate plus a loose argument array, and the
 * Fire overloads pack zero to seven typed arguments into that array. A null delegate, meaning no
 * subscribers, does nothing in every path.
 */
using System;
using System.Reflection;

namespace Cylavel.Common
{
    public static class EventsHelper
    {
        public static void FireEvent<E>(this EventHandler<E> evt, object sender, E e) where E: EventArgs
        {
            if (evt != null)
            {
                // Splitting the multicast delegate into its single targets is what lets a failing
                // listener be skipped; a direct evt(sender, e) call would stop at the first
                // exception.
                Delegate[] listeners = evt.GetInvocationList();
                foreach (Delegate t in listeners)
                {
                    try
                    {
                        MethodInfo method = t.Method;
                        object target = t.Target;
                        object[] args = new object[] {
                            sender,
                            e
                        };
                        // MethodInfo.Invoke wraps any exception thrown inside the handler in a
                        // TargetInvocationException, which the empty catch below discards.
                        method.Invoke(target, args);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static void FireEvent(this EventHandler del, object sender, EventArgs e)
        {
            if (del != null)
            {
                Delegate[] listeners = del.GetInvocationList();
                foreach (Delegate t in listeners)
                {
                    try
                    {
                        MethodInfo method = t.Method;
                        object target = t.Target;
                        object[] args = new object[] {
                            sender,
                            e
                        };
                        method.Invoke(target, args);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The args array must match each listener's parameter list in count and type; a mismatch
        /// makes Method.Invoke throw, and that listener is then skipped without notice.
        /// </summary>
        public static void UnsafeFire(Delegate del, params object[] args)
        {
            if (del != null)
            {
                Delegate[] listeners = del.GetInvocationList();
                foreach (Delegate t in listeners)
                {
                    try
                    {
                        t.Method.Invoke(t.Target, args);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static void Fire(MethodInvoker del)
        {
            UnsafeFire(del, new object[0]);
        }

        public static void Fire<T>(MethodInvoker<T> del, T t)
        {
            UnsafeFire(del, new object[] {
                t
            });
        }

        public static void Fire<T, U>(MethodInvoker<T, U> del, T t, U u)
        {
            UnsafeFire(del, t, u);
        }

        public static void Fire<T, U, V>(MethodInvoker<T, U, V> del, T t, U u, V v)
        {
            UnsafeFire(del, t, u, v);
        }

        public static void Fire<T, U, V, W>(MethodInvoker<T, U, V, W> del, T t, U u, V v, W w)
        {
            UnsafeFire(del, t, u, v, w);
        }

        public static void Fire<T, U, V, W, X>(MethodInvoker<T, U, V, W, X> del, T t, U u, V v, W w, X x)
        {
            UnsafeFire(del, t, u, v, w, x);
        }

        public static void Fire<T, U, V, W, X, Y>(MethodInvoker<T, U, V, W, X, Y> del, T t, U u, V v, W w, X x, Y y)
        {
            UnsafeFire(del, t, u, v, w, x, y);
        }

        public static void Fire<T, U, V, W, X, Y, Z>(MethodInvoker<T, U, V, W, X, Y, Z> del, T t, U u, V v, W w, X x, Y y, Z z)
        {
            UnsafeFire(del, t, u, v, w, x, y, z);
        }
    }
}
