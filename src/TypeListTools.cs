/*
 * Finds the first entry in an IEMTypes collection whose integer Type equals the given EM_TYPE, or
 * returns null.
 */
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator
{
    // ReSharper disable InconsistentNaming
    internal static class TypeListTools
    {
        public static IEMType GetType(this IEMTypes types, EM_TYPE emType)
        {
            foreach (IEMType type in types)
            {
                // The enum is cast to int because Type holds a plain integer.
                if (type.Type == (int)emType) return type;
            }
            return null;
        }
    }
    // ReSharper restore InconsistentNaming
}
