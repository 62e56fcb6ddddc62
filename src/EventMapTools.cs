/*
 * Membership tests on an event map: whether an event id is mapped at all, and whether an action id
 * is mapped under a given event. Both use a linear scan with case-sensitive equality.
 */
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator
{
    // ReSharper disable InconsistentNaming
    internal static class EventMapTools
    {
        public static bool ContainsEvent(this DVRServerEventsShared.IEMEventMap eventMap, string eventId)
        {
            foreach (IEMEventMapItem item in eventMap.Events)
            {
                if (item.Identifier == eventId) return true;
            }
            return false;
        }


        /// <summary>
        /// Only the items GetActionsForEvent returns for this event are searched, so the same
        /// action id mapped under another event does not count.
        /// </summary>
        public static bool ContainsEventAction(this DVRServerEventsShared.IEMEventMap eventMap, string eventId, string actionId)
        {
            foreach (IEMEventMapItem item in eventMap.GetActionsForEvent(eventId))
            {
                if (item.Identifier == actionId) return true;
            }
            return false;
        }
    }
    // ReSharper restore InconsistentNaming
}
