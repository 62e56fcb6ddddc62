/*
 * Stand-in for DVRServerEventsShared, the DVR server's event-manager library, which cannot be had
 * here: the types and members that the configurator calls, and no others. EventManager.cs beside
 * this file does the server's work on an XML file.
 */
using System.Collections.Generic;

namespace DVRServerEventsShared
{
    public enum EM_TYPE
    {
        ET_EMDEVICE_APPLICATION_LOG = 1,
        ET_EMDEVICE_RUN_PROGRAM = 2,
        ET_EMDEVICE_SERVER = 3,
        ET_EMDEVICE_SET_TEST = 4,
        ET_EMDEVICE_TCP_CLIENT = 5,
        ET_EMDEVICE_COM_PORT = 6,
        ET_EMDEVICE_REMOTE_TCP_CLIENT = 7
    }

    public enum TYPE_LIST { TL_EMDEVICE }

    public enum CONFIG_TYPE_LIST { CT_EVENT, CT_ACTION }

    public enum EDIT_FLAG { EF_REMOVE, EF_TITLE }

    public interface IEMItem
    {
        string Title { get; }
        string Value { get; }
    }

    public interface IEMItemList : IEnumerable<IEMItem>
    {
        IEMItem GetItemByValue(string value);
    }

    public interface IEMType
    {
        int Type { get; }
        string Title { get; }
    }

    public interface IEMTypes : IEnumerable<IEMType>
    {
        int Count { get; }
    }

    public interface IEMEvent
    {
        string Identifier { get; }
        string Title { get; }
        int Type { get; }
    }

    public interface IEMAction
    {
        string Identifier { get; }
        string Title { get; }
        int Type { get; }
    }

    public interface IEMDevice
    {
        string Identifier { get; }
        string Title { get; }
        int Type { get; }
        IEnumerable<IEMEvent> Events { get; }
        IEnumerable<IEMAction> Actions { get; }
    }

    public interface IEMDeviceConfig
    {
        string Title { get; set; }
        bool GetEditFlag(EDIT_FLAG flag);
        IEMTypes GetTypes(CONFIG_TYPE_LIST list);
        IEMEventConfig NewEvent(int type);
        IEMActionConfig NewAction(int type);
        IEMEventConfig GetEventConfig(IEMEvent @event);
        IEMActionConfig GetActionConfig(IEMAction action);
        void RemoveEvent(IEMEventConfig config);
        void RemoveAction(IEMActionConfig config);
    }

    public interface IEMServerDeviceConfig : IEMDeviceConfig
    {
        IEMItemList GetPTZPresetList();
        IEMItemList GetDigitalInputList();
        IEMItemList GetDigitalInputModesList(IEMItem input);
        IEMItemList GetVCARuleList();
    }

    public interface IEMTestDeviceConfig : IEMDeviceConfig
    {
        int Delay { get; set; }
    }

    public interface IEMEventConfig
    {
        string Identifier { get; }
        int Type { get; }
        string Title { get; set; }
        bool GetEditFlag(EDIT_FLAG flag);
    }

    public interface IEMActionConfig
    {
        string Identifier { get; }
        int Type { get; }
        string Title { get; set; }
        bool GetEditFlag(EDIT_FLAG flag);
    }

    public interface IEMVideoMotionEventConfig : IEMEventConfig
    {
        int Delay { get; set; }
    }

    public interface IEMVideoLostEventConfig : IEMEventConfig
    {
        int Delay { get; set; }
    }

    public interface IEMDigitalInputEventConfig : IEMEventConfig
    {
        string Input { get; set; }
        string Mode { get; set; }
    }

    public interface IEMVCAEventConfig : IEMEventConfig
    {
        string Rule { get; set; }
    }

    public interface IEMPtzPresetActionConfig : IEMActionConfig
    {
        string Preset { get; set; }
    }

    public interface IEMPopupVideoActionConfig : IEMActionConfig
    {
        string VideoSource { get; set; }
    }

    public interface IEMRecordingActionConfig : IEMActionConfig
    {
        int Delay { get; set; }
    }

    public interface IEMApplicationLogActionConfig : IEMActionConfig
    {
        string Text { get; set; }
    }

    public interface IEMRunProgramActionConfig : IEMActionConfig
    {
        string FilePath { get; set; }
        string Parameters { get; set; }
        int Flags { get; set; }
    }

    public interface IEMActivateLayoutActionConfig : IEMActionConfig
    {
        string LayoutName { get; set; }
    }

    public interface IEMEventMapItem
    {
        string Identifier { get; }
    }

    public interface IEMEventMap
    {
        IEnumerable<IEMEventMapItem> Events { get; }
        IEnumerable<IEMEventMapItem> GetActionsForEvent(string eventId);
        void AddAction(string eventId, IEMAction action);
    }
}
