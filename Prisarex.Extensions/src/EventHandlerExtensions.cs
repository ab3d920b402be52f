/*
 * Detaches every subscriber from an event delegate held in a variable or field, which is passed by
 * ref so the caller's copy ends up null.
 */
using System;
using System.ComponentModel;

namespace Prisarex.Extensions
{
    public static class EventHandlerExtensions
    {
        public static void RemoveAll(ref EventHandler handler)
        {
            if (handler == null) return;

            // GetInvocationList returns a snapshot, so reassigning handler inside the loop does
            // not disturb it; removing the last remaining entry makes Delegate.Remove return null.
            foreach (var d in handler.GetInvocationList())
            {
                handler = (EventHandler)Delegate.Remove(handler, (EventHandler)d);
            }
        }

        public static void RemoveAll(ref PropertyChangedEventHandler handler)
        {
            if (handler == null) return;

            foreach (var d in handler.GetInvocationList())
            {
                handler = (PropertyChangedEventHandler)Delegate.Remove(handler, (PropertyChangedEventHandler)d);
            }
        }
    }
}
