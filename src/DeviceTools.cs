/*
 * Extension lookups that scan a device's actions or events in order and return the first one whose
 * identifier equals the given id, or null when none does.
 */
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator
{
    // ReSharper disable InconsistentNaming
    internal static class DeviceTools
    {
        /// <summary>
        /// String == compares ordinally and case-sensitively, so ids that differ only in case do
        /// not match.
        /// </summary>
        public static IEMAction GetAction(this IEMDevice device, string actionId)
        {
            foreach (IEMAction action in device.Actions)
            {
                if (action.Identifier == actionId) return action;
            }
            return null;
        }


        public static IEMEvent GetEvent(this IEMDevice device, string eventId)
        {
            foreach (IEMEvent eventItem in device.Events)
            {
                if (eventItem.Identifier == eventId) return eventItem;
            }
            return null;
        }
    }
    // ReSharper restore InconsistentNaming
}
