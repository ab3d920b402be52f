/*
 * Clears every subscriber from a plain or a property-changed event handler passed by reference, so
 * the caller's own field ends up null. Both overloads follow the same steps.
 */
using System.ComponentModel;

namespace Prisarex.Extensions.V2;

/// <summary>
///     Class EventHandlerExtensions.
/// </summary>
public static class EventHandlerExtensions
{
    /// <summary>
    ///     Removes all.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void RemoveAll(ref EventHandler? handler)
    {
        if (handler == null)
        {
            return;
        }

        foreach (var d in handler.GetInvocationList())
        {
            // The loop walks a snapshot array taken before any removal, so reassigning handler
            // does not disturb it; after the last removal, Delegate.Remove yields null.
            handler = (EventHandler?)Delegate.Remove(handler, (EventHandler)d);
        }
    }

    /// <summary>
    ///     Removes all.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public static void RemoveAll(ref PropertyChangedEventHandler? handler)
    {
        if (handler == null)
        {
            return;
        }

        foreach (var d in handler.GetInvocationList())
        {
            handler = (PropertyChangedEventHandler?)Delegate.Remove(handler, (PropertyChangedEventHandler)d);
        }
    }
}
