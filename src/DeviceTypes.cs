using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator.DeviceTypes
{
    /// <summary>
    /// Device type numbers, as EM_TYPE gives them.
    /// </summary>
    public enum DeviceType
    {
        APPLOG = EM_TYPE.ET_EMDEVICE_APPLICATION_LOG,
        APPREL = EM_TYPE.ET_EMDEVICE_RUN_PROGRAM
    }

    /// <summary>
    /// Event type numbers, as the event manager gives them.
    /// </summary>
    public enum EventType
    {
        VIDEO_MOTION = 1,
        DIGITAL_INPUT = 2,
        VIDEO_LOST = 3,
        VIDEO_RESTORED = 4,
        DEVMAN = 5,
        TEST = 6,
        VCA = 7
    }

    /// <summary>
    /// Action type numbers, as the event manager gives them.
    /// </summary>
    public enum ActionType
    {
        ACTION_PTZ = 1,
        ACTION_POPUP = 2,
        ACTION_RECORD = 3,
        ACTION_EVENTS = 4,
        ACTION_APPLAUNCH = 5,
        ACTION_ACTIVATE_LAYOUT = 6
    }
}
