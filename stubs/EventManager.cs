/*
 * Stand-in for the DVR server's event manager, which cannot be had here. It does the server's work
 * on a readable XML file that it loads on every call and saves on every commit: the file named by
 * the environment variable DVR_EVENT_MANAGER_FILE, else EventManager.xml beside the program; a
 * missing file is first made from the seed (EventManagerSeed.xml). Configs are working copies that
 * only UpdateDevice / UpdateEventMap commit; devices, events and actions read the committed file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DVRServerEventsShared
{
    public static class EventManager
    {
        private static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("DVR_EVENT_MANAGER_FILE");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EventManager.xml") : path;
            }
        }

        internal static XElement Load()
        {
            if (!File.Exists(FilePath))
            {
                using (var seed = typeof(EventManager).Assembly.GetManifestResourceStream("EventManagerSeed.xml"))
                    XElement.Load(seed).Save(FilePath);
            }
            return XElement.Load(FilePath);
        }

        internal static XElement FindById(IEnumerable<XElement> elements, string id)
        {
            return elements.FirstOrDefault(e => (string) e.Attribute("id") == id);
        }

        /// <summary>
        /// A new device, event or action, untitled and removable, with its identifier given at once.
        /// </summary>
        internal static XElement NewElement(string name, int type)
        {
            return new XElement(name, new XAttribute("id", Guid.NewGuid().ToString("N")), new XAttribute("type", type),
                new XAttribute("title", ""), new XAttribute("flags", "EF_REMOVE"));
        }

        public static IEnumerable<IEMDevice> GetDevices()
        {
            return Load().Elements("device").Select(d => new Device((string) d.Attribute("id"))).ToList();
        }

        /// <summary>
        /// The device types that can be made.
        /// </summary>
        public static IEMTypes GetTypes(TYPE_LIST list)
        {
            return new TypeList(Load().Elements("deviceType").Where(t => (bool?) t.Attribute("create") == true));
        }

        public static IEMDeviceConfig NewDeviceConfig(int type)
        {
            return DeviceConfig.Create(NewElement("device", type));
        }

        public static IEMDeviceConfig GetDeviceConfig(IEMDevice device)
        {
            return DeviceConfig.Create(FindById(Load().Elements("device"), device.Identifier));
        }

        public static void RemoveDevice(IEMDeviceConfig config)
        {
            ((DeviceConfig) config).Removed = true;
        }

        /// <summary>
        /// Commits the config: a new device is added, a removed one deleted (the result is then
        /// null), any other replaced. An item left without a title is named after its type.
        /// </summary>
        public static IEMDevice UpdateDevice(IEMDeviceConfig config)
        {
            var root = Load();
            var element = new XElement(((DeviceConfig) config).Element);
            var id = (string) element.Attribute("id");
            var stored = FindById(root.Elements("device"), id);
            var removed = ((DeviceConfig) config).Removed;
            if (!removed)
            {
                var type = root.Elements("deviceType").FirstOrDefault(t => (int) t.Attribute("type") == (int) element.Attribute("type"));
                foreach (var item in element.DescendantsAndSelf().Where(e => (string) e.Attribute("title") == ""))
                {
                    var named = item == element ? type : type?.Elements(item.Name).FirstOrDefault(t => (int) t.Attribute("type") == (int) item.Attribute("type"));
                    item.SetAttributeValue("title", (string) named?.Attribute("title") ?? "");
                }
            }
            if (removed)
                stored?.Remove();
            else if (stored == null)
                root.Add(element);
            else
                stored.ReplaceWith(element);
            root.Save(FilePath);
            return removed ? null : new Device(id);
        }

        public static IEMEventMap GetEventMap()
        {
            return new EventMap(Load().Element("eventMap"));
        }

        public static void UpdateEventMap(IEMEventMap eventMap)
        {
            var root = Load();
            root.Element("eventMap").ReplaceWith(new XElement(((EventMap) eventMap).Element));
            root.Save(FilePath);
        }
    }

    /// <summary>
    /// A committed device, read from the file at each call.
    /// </summary>
    internal class Device : IEMDevice
    {
        public Device(string identifier)
        {
            Identifier = identifier;
        }

        private XElement Element => EventManager.FindById(EventManager.Load().Elements("device"), Identifier);

        public string Identifier { get; }
        public string Title => (string) Element.Attribute("title");
        public int Type => (int) Element.Attribute("type");
        public IEnumerable<IEMEvent> Events => Element.Elements("event").Select(e => new EventItem(e)).ToList();
        public IEnumerable<IEMAction> Actions => Element.Elements("action").Select(a => new ActionItem(a)).ToList();
    }

    internal class Item
    {
        protected Item(XElement element)
        {
            Identifier = (string) element.Attribute("id");
            Title = (string) element.Attribute("title");
            Type = (int) element.Attribute("type");
        }

        public string Identifier { get; }
        public string Title { get; }
        public int Type { get; }
    }

    internal class EventItem : Item, IEMEvent
    {
        public EventItem(XElement element) : base(element) { }
    }

    internal class ActionItem : Item, IEMAction
    {
        public ActionItem(XElement element) : base(element) { }
    }

    internal class ListItem : IEMItem
    {
        public ListItem(XElement element)
        {
            Title = (string) element.Attribute("title");
            Value = (string) element.Attribute("value");
        }

        public string Title { get; }
        public string Value { get; }
    }

    internal class ItemList : List<IEMItem>, IEMItemList
    {
        public ItemList(IEnumerable<XElement> elements) : base(elements.Select(e => new ListItem(e))) { }

        public IEMItem GetItemByValue(string value)
        {
            return Find(item => item.Value == value);
        }
    }

    internal class TypeItem : IEMType
    {
        public TypeItem(XElement element)
        {
            Type = (int) element.Attribute("type");
            Title = (string) element.Attribute("title");
        }

        public int Type { get; }
        public string Title { get; }
    }

    internal class TypeList : List<IEMType>, IEMTypes
    {
        public TypeList(IEnumerable<XElement> elements) : base(elements.Select(e => new TypeItem(e))) { }
    }

    /// <summary>
    /// A config is a working copy of its element; attributes hold the fields, "flags" the edit
    /// flags that are set.
    /// </summary>
    internal class Config
    {
        public Config(XElement element)
        {
            Element = element;
        }

        public XElement Element { get; }
        public string Identifier => (string) Element.Attribute("id");
        public int Type => (int) Element.Attribute("type");

        public string Title
        {
            get => Get("title");
            set => Set("title", value);
        }

        public bool GetEditFlag(EDIT_FLAG flag)
        {
            return Get("flags").Split(' ').Contains(flag.ToString());
        }

        protected string Get(string name)
        {
            return (string) Element.Attribute(name) ?? "";
        }

        protected int GetInt(string name)
        {
            return (int?) Element.Attribute(name) ?? 0;
        }

        protected void Set(string name, object value)
        {
            Element.SetAttributeValue(name, value);
        }
    }

    internal class DeviceConfig : Config, IEMDeviceConfig
    {
        public DeviceConfig(XElement element) : base(element) { }

        public bool Removed { get; set; }

        public static DeviceConfig Create(XElement element)
        {
            switch ((EM_TYPE) (int) element.Attribute("type"))
            {
                case EM_TYPE.ET_EMDEVICE_SERVER: return new ServerDeviceConfig(element);
                case EM_TYPE.ET_EMDEVICE_SET_TEST: return new TestDeviceConfig(element);
                default: return new DeviceConfig(element);
            }
        }

        /// <summary>
        /// The event or action types that the device's type offers.
        /// </summary>
        public IEMTypes GetTypes(CONFIG_TYPE_LIST list)
        {
            var type = EventManager.Load().Elements("deviceType").First(t => (int) t.Attribute("type") == Type);
            return new TypeList(type.Elements(list == CONFIG_TYPE_LIST.CT_EVENT ? "event" : "action"));
        }

        private XElement NewItem(string name, int type)
        {
            var element = EventManager.NewElement(name, type);
            Element.Add(element);
            return element;
        }

        public IEMEventConfig NewEvent(int type) => EventConfig.Create(NewItem("event", type));
        public IEMActionConfig NewAction(int type) => ActionConfig.Create(NewItem("action", type));
        public IEMEventConfig GetEventConfig(IEMEvent @event) => EventConfig.Create(EventManager.FindById(Element.Elements("event"), @event.Identifier));
        public IEMActionConfig GetActionConfig(IEMAction action) => ActionConfig.Create(EventManager.FindById(Element.Elements("action"), action.Identifier));
        public void RemoveEvent(IEMEventConfig config) => ((Config) config).Element.Remove();
        public void RemoveAction(IEMActionConfig config) => ((Config) config).Element.Remove();
    }

    internal class ServerDeviceConfig : DeviceConfig, IEMServerDeviceConfig
    {
        public ServerDeviceConfig(XElement element) : base(element) { }

        public IEMItemList GetPTZPresetList() => new ItemList(Element.Elements("preset"));
        public IEMItemList GetDigitalInputList() => new ItemList(Element.Elements("input"));
        public IEMItemList GetDigitalInputModesList(IEMItem input) => new ItemList(Element.Elements("input").First(i => (string) i.Attribute("value") == input.Value).Elements("mode"));
        public IEMItemList GetVCARuleList() => new ItemList(Element.Elements("rule"));
    }

    internal class TestDeviceConfig : DeviceConfig, IEMTestDeviceConfig
    {
        public TestDeviceConfig(XElement element) : base(element) { }

        public int Delay { get => GetInt("delay"); set => Set("delay", value); }
    }

    /// <summary>
    /// The event type numbers are those the configurator's EventType gives.
    /// </summary>
    internal class EventConfig : Config, IEMEventConfig
    {
        public EventConfig(XElement element) : base(element) { }

        public static EventConfig Create(XElement element)
        {
            switch ((int) element.Attribute("type"))
            {
                case 1:
                case 4: return new VideoMotionEventConfig(element);
                case 2: return new DigitalInputEventConfig(element);
                case 3: return new VideoLostEventConfig(element);
                case 7: return new VcaEventConfig(element);
                default: return new EventConfig(element);
            }
        }
    }

    internal class VideoMotionEventConfig : EventConfig, IEMVideoMotionEventConfig
    {
        public VideoMotionEventConfig(XElement element) : base(element) { }

        public int Delay { get => GetInt("delay"); set => Set("delay", value); }
    }

    internal class VideoLostEventConfig : EventConfig, IEMVideoLostEventConfig
    {
        public VideoLostEventConfig(XElement element) : base(element) { }

        public int Delay { get => GetInt("delay"); set => Set("delay", value); }
    }

    internal class DigitalInputEventConfig : EventConfig, IEMDigitalInputEventConfig
    {
        public DigitalInputEventConfig(XElement element) : base(element) { }

        public string Input { get => Get("input"); set => Set("input", value); }
        public string Mode { get => Get("mode"); set => Set("mode", value); }
    }

    internal class VcaEventConfig : EventConfig, IEMVCAEventConfig
    {
        public VcaEventConfig(XElement element) : base(element) { }

        public string Rule { get => Get("rule"); set => Set("rule", value); }
    }

    /// <summary>
    /// The action type numbers are those the configurator's ActionType gives.
    /// </summary>
    internal class ActionConfig : Config, IEMActionConfig
    {
        public ActionConfig(XElement element) : base(element) { }

        public static ActionConfig Create(XElement element)
        {
            switch ((int) element.Attribute("type"))
            {
                case 1: return new PtzPresetActionConfig(element);
                case 2: return new PopupVideoActionConfig(element);
                case 3: return new RecordingActionConfig(element);
                case 4: return new ApplicationLogActionConfig(element);
                case 5: return new RunProgramActionConfig(element);
                case 6: return new ActivateLayoutActionConfig(element);
                default: return new ActionConfig(element);
            }
        }
    }

    internal class PtzPresetActionConfig : ActionConfig, IEMPtzPresetActionConfig
    {
        public PtzPresetActionConfig(XElement element) : base(element) { }

        public string Preset { get => Get("preset"); set => Set("preset", value); }
    }

    internal class PopupVideoActionConfig : ActionConfig, IEMPopupVideoActionConfig
    {
        public PopupVideoActionConfig(XElement element) : base(element) { }

        public string VideoSource { get => Get("videoSource"); set => Set("videoSource", value); }
    }

    internal class RecordingActionConfig : ActionConfig, IEMRecordingActionConfig
    {
        public RecordingActionConfig(XElement element) : base(element) { }

        public int Delay { get => GetInt("delay"); set => Set("delay", value); }
    }

    internal class ApplicationLogActionConfig : ActionConfig, IEMApplicationLogActionConfig
    {
        public ApplicationLogActionConfig(XElement element) : base(element) { }

        public string Text { get => Get("text"); set => Set("text", value); }
    }

    internal class RunProgramActionConfig : ActionConfig, IEMRunProgramActionConfig
    {
        public RunProgramActionConfig(XElement element) : base(element) { }

        public string FilePath { get => Get("filePath"); set => Set("filePath", value); }
        public string Parameters { get => Get("parameters"); set => Set("parameters", value); }
        public int Flags { get => GetInt("runFlags"); set => Set("runFlags", value); }
    }

    internal class ActivateLayoutActionConfig : ActionConfig, IEMActivateLayoutActionConfig
    {
        public ActivateLayoutActionConfig(XElement element) : base(element) { }

        public string LayoutName { get => Get("layoutName"); set => Set("layoutName", value); }
    }

    internal class EventMapItem : IEMEventMapItem
    {
        public EventMapItem(XElement element)
        {
            Identifier = (string) element.Attribute("id");
        }

        public string Identifier { get; }
    }

    /// <summary>
    /// Each event element lists the actions mapped to it; a pair is mapped once.
    /// </summary>
    internal class EventMap : IEMEventMap
    {
        public EventMap(XElement element)
        {
            Element = element;
        }

        public XElement Element { get; }

        public IEnumerable<IEMEventMapItem> Events => Element.Elements("event").Select(e => new EventMapItem(e)).ToList();

        public IEnumerable<IEMEventMapItem> GetActionsForEvent(string eventId)
        {
            return Element.Elements("event").Where(e => (string) e.Attribute("id") == eventId).Elements("action").Select(a => new EventMapItem(a)).ToList();
        }

        public void AddAction(string eventId, IEMAction action)
        {
            var @event = EventManager.FindById(Element.Elements("event"), eventId);
            if (@event == null)
                Element.Add(@event = new XElement("event", new XAttribute("id", eventId)));
            if (EventManager.FindById(@event.Elements("action"), action.Identifier) == null)
                @event.Add(new XElement("action", new XAttribute("id", action.Identifier)));
        }
    }
}
