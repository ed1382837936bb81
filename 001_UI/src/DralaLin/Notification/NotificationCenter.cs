/*
 * A static publish/subscribe bus for the whole program, with one handler list per message type.
 * Publish looks up the message's exact runtime type, so a handler subscribed to a base class never
 * gets a derived message, and a message of a type nobody subscribed to is dropped. Subscribe
 * appends without checking, so a handler added twice runs twice, and Unsubscribe removes one entry
 * at a time.
 */
using System;
using System.Collections.Generic;

namespace DralaLin.Notification
{
    public delegate void NotificationHandler(object message);

    /// <summary>
    /// Delivers a published message to every handler subscribed to its type.
    /// </summary>
    public static class NotificationCenter
    {
        private static readonly Dictionary<Type, List<NotificationHandler>> handlers = new Dictionary<Type, List<NotificationHandler>>();

        public static void Subscribe(NotificationHandler handler, Type type)
        {
            if (!handlers.ContainsKey(type))
            {
                handlers[type] = new List<NotificationHandler>();
            }
            handlers[type].Add(handler);
        }

        public static void Unsubscribe(NotificationHandler handler, Type type)
        {
            if (handlers.ContainsKey(type))
            {
                handlers[type].Remove(handler);
            }
        }

        public static void Publish(object message)
        {
            List<NotificationHandler> subscribed;
            if (handlers.TryGetValue(message.GetType(), out subscribed))
            {
                // A copy, since a handler may subscribe or unsubscribe while it runs.
                foreach (NotificationHandler handler in subscribed.ToArray())
                {
                    // Handlers run in subscription order on the publishing thread; one that throws
                    // stops the rest.
                    handler(message);
                }
            }
        }
    }
}
