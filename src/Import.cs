/*
 * Imports event sources and event-to-action bindings from INI files into the event manager.
 * ImportEvents treats each section as a device named by its title and reads the section's "config"
 * key as "TYPE, params" to choose a per-type importer. It passes the other keys on as event
 * entries, and server-device entries are dispatched again by event type. ImportActions treats each
 * section as a source device and each key as one of its events, builds an action from the value,
 * binds it in the event map and saves the map once at the end. Both entry points collect the names
 * that failed into an out array.
 */
using DVRServerEventsShared;
using Ralsavel.DVRClient.EventConfigurator.DeviceTypes;
using Ralsavel.DVRClient.EventConfigurator.EventEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ralsavel.DVRClient.EventConfigurator
{
    static class Import
    {
        /// <summary>
        /// Linear search over EventManager.GetDevices(). The first device whose Title equals the
        /// name exactly, case included, wins, and null means none matched.
        /// </summary>
        static IEMDevice FindDevice(string deviceName)
        {
            foreach (var device in EventManager.GetDevices())
            {
                if (device.Title == deviceName)
                    return device;
            }
            return null;
        }

        /// <summary>
        /// Same search keyed on the numeric device type, used to locate the devices that host log
        /// and program-launch actions.
        /// </summary>
        static IEMDevice FindDevice(int deviceType)
        {
            foreach (var device in EventManager.GetDevices())
            {
                if (device.Type == deviceType)
                    return device;
            }
            return null;
        }

        /// <summary>
        /// Extension lookup returning the first event with an exactly matching title, or null. The
        /// device must not be null, which ImportActions guards with ?..
        /// </summary>
        static IEMEvent FindEvent(this IEMDevice device, string eventName)
        {
            foreach (var e in device.Events)
            {
                if (e.Title == eventName)
                    return e;
            }
            return null;
        }

        /// <summary>
        /// Finds the first event of the given type, which the server-device importers use to reach
        /// the existing event whose config they edit.
        /// </summary>
        static IEMEvent FindEvent(this IEMDevice device, int eventType)
        {
            foreach (var e in device.Events)
            {
                if (e.Type == eventType)
                    return e;
            }
            return null;
        }

        /// <summary>
        /// Returns the first action of the given type, or null. SHOW_VIDEO and EMERGENCY_REC need
        /// such an existing action to reconfigure.
        /// </summary>
        static IEMAction FindAction(this IEMDevice device, int actionType)
        {
            foreach (var action in device.Actions)
            {
                if (action.Type == actionType)
                    return action;
            }
            return null;
        }

        public static void ImportEvents(string eventSourceCofigFilePath, out string[] failedToImportEventSourceNames)
        {
            IniFile eventSourcesConfig = new IniFile(eventSourceCofigFilePath, checkExistance: false);
            List<string> failedList = new List<string>();

            foreach (string sectionName in eventSourcesConfig.GetSections())
            {
                string eventSourceName = sectionName;
                // Each section describes one event source: the section name is the device title
                // and "config" holds "TYPE[, params]", while every other key is an event entry.
                string eventSourceConfig = eventSourcesConfig.GetString(sectionName, "config");
                var eventConfigs = eventSourcesConfig.GetKeysAndValues(sectionName);
                // Removed so the source's own config line is not processed as an event entry.
                eventConfigs.Remove("config");

                // A failing source is only recorded by name, and the loop goes on with the next
                // section.
                if (!ImportEvents(eventSourceName, eventSourceConfig, eventConfigs))
                {
                    failedList.Add(eventSourceName);
                    continue;
                }
            }

            failedToImportEventSourceNames = failedList.ToArray();
        }

        static bool ImportEvents(string strEventSourceName, string strEventSourceConfig, Dictionary<string, string> eventConfigs)
        {
            // An unknown device title fails the whole source before its config is parsed.
            var device = FindDevice(strEventSourceName);
            if (device == null)
                return false;
            
            // Only the first comma separates the type. "TEST_SEQUENCE, 500" gives type
            // "TEST_SEQUENCE" and params "500", while "SERVER_DEVICE" alone gives params "".
            var configParams = strEventSourceConfig.Split(new char[] { ',' }, 2);
            string strDeviceType = configParams[0].Trim();
            string strConfigParams = (configParams.Length > 1) ? configParams[1].Trim() : "";

            // Type matching ignores case, and an unrecognised type falls through to return false.
            switch (strDeviceType.ToUpper())
            {
                case "COM_PORT": return ImportEvents_ComPort(device, strConfigParams, eventConfigs);
                case "TCP_CLIENT": return ImportEvents_TcpClient(device, strConfigParams, eventConfigs);
                case "ORION_PROXY": return ImportEvents_OrionProxy(device, strConfigParams, eventConfigs);
                case "SERVER_DEVICE": return ImportEvents_ServerDevice(device, strConfigParams, eventConfigs);
                case "TEST_SEQUENCE": return ImportEvents_TestSequence(device, strConfigParams, eventConfigs);
                default: break;
            }

            return false;
        }

        static bool ImportEvents_ComPort(IEMDevice device, string strConfigParams, Dictionary<string, string> eventConfigs)
        {
            EventManager.GetDeviceConfig(device);

            var parameters = strConfigParams.Split(new char[] { ',' }, 2);

            return false;
        }

        static bool ImportEvents_TcpClient(IEMDevice device, string strConfigParams, Dictionary<string, string> eventConfigs)
        {
            EventManager.GetDeviceConfig(device);

            var parameters = strConfigParams.Split(new char[] { ',' }, 2);
            int.Parse(parameters[1]);

            return false;
        }

        static bool ImportEvents_OrionProxy(IEMDevice device, string strConfigParams, Dictionary<string, string> eventConfigs)
        {
            EventManager.GetDeviceConfig(device);

            return false;
        }

        static bool ImportEvents_ServerDevice(IEMDevice device, string strConfigParams, Dictionary<string, string> eventConfigs)
        {
            // Only server-device configs accept these events, so any other config type fails the
            // source.
            var config = EventManager.GetDeviceConfig(device) as IEMServerDeviceConfig;
            if (config == null)
                return false;

            // The entry's key is not used. Each value is "EVENT_TYPE[, params]", so
            // "MOTION_DETECTED, 5" sets a motion delay of 5. The loop stops at the first entry
            // that fails, leaving later entries unprocessed.
            foreach (var evnt in eventConfigs)
            {
                var parameters = evnt.Value.Split(new char[] { ',' }, 2);
                string strEventType = parameters[0].Trim();
                string strEventParams = (parameters.Length > 1) ? parameters[1].Trim() : "";
                if (!ImportEvent_ServerDevice(device, strEventType, strEventParams))
                    return false;
            }

            return true;
        }

        static bool ImportEvent_ServerDevice(IEMDevice device, string strEventType, string strEventParams)
        {
            // Event types are matched ignoring case, and an unknown type fails the entry and with
            // it the whole source.
            switch (strEventType.ToUpper())
            {
                case "MOTION_DETECTED": return ImportEvent_VideoMotion(device, strEventParams);
                case "DIGITAL_INPUT": return ImportEvent_DigitalInput(device, strEventParams);
                case "VIDEO_LOST": return ImportEvent_VideoLost(device, strEventParams);
                case "VIDEO_RESTORED": return ImportEvent_VideoRestored(device, strEventParams);
                case "DEVICE_ERROR": return ImportEvent_DeviceError(device, strEventParams);
                default: break;
            }

            return false;
        }

        static bool ImportEvent_VideoMotion(IEMDevice device, string strEventParams)
        {
            // Edits the config of the device's existing motion event instead of creating a new
            // event.
            var deviceConfig = EventManager.GetDeviceConfig(device);
            var evnt = device.FindEvent((int)EventType.VIDEO_MOTION);
            var config = (IEMVideoMotionEventConfig)deviceConfig.GetEventConfig(evnt);
            
            // Empty params leave the existing Delay unchanged. Non-numeric text fails the event.
            if (strEventParams != "")
            {
                int delay;
                if (!int.TryParse(strEventParams, out delay))
                    return false;
                config.Delay = delay;
            }

            // Each event importer saves the device itself, so one source can lead to several
            // UpdateDevice calls.
            EventManager.UpdateDevice(deviceConfig);
            return true;
        }

        static bool ImportEvent_DigitalInput(IEMDevice device, string strEventParams)
        {
            var deviceConfig = EventManager.GetDeviceConfig(device);
            // Unlike motion and video-lost, each digital-input entry adds a new event to the
            // device config.
            var eventConfig = deviceConfig.NewEvent((int)EventType.DIGITAL_INPUT);
            var config = (IEMDigitalInputEventConfig)eventConfig;

            // Params are "input, mode": values from the device's input and mode lists.
            var parameters = strEventParams.Split(new char[] { ',' }, 2);
            if (parameters.Length < 2)
                return false;
            // "1, Rising" gives Input "1" and Mode "Rising", and a value without any comma fails.
            // Because only the first comma splits, any further commas stay in Mode.
            config.Input = parameters[0].Trim();
            config.Mode = parameters[1].Trim();
            EventManager.UpdateDevice(deviceConfig);

            return true;
        }

        static bool ImportEvent_VideoLost(IEMDevice device, string strEventParams)
        {
            var deviceConfig = EventManager.GetDeviceConfig(device);
            var evnt = device.FindEvent((int)EventType.VIDEO_LOST);
            var config = (IEMVideoLostEventConfig)deviceConfig.GetEventConfig(evnt);
			
            // Unlike motion, video-lost requires a delay value, so empty params count as a
            // failure, as does non-numeric text.
            int delay;
            if (strEventParams == "" || !int.TryParse(strEventParams, out delay))
                return false;

            config.Delay = delay;

            EventManager.UpdateDevice(deviceConfig);
            return true;
        }

        static bool ImportEvent_VideoRestored(IEMDevice device, string strEventParams)
        {
            var deviceConfig = EventManager.GetDeviceConfig(device);
            var evnt = device.FindEvent((int)EventType.VIDEO_RESTORED);
            var config = (IEMVideoMotionEventConfig)deviceConfig.GetEventConfig(evnt);

            return true;
        }

        static bool ImportEvent_DeviceError(IEMDevice device, string strEventParams)
        {
            var deviceConfig = EventManager.GetDeviceConfig(device);
            // Adds a new DEVMAN event for each entry, and the params are not used.
            deviceConfig.NewEvent((int)EventType.DEVMAN);

            EventManager.UpdateDevice(deviceConfig);
            return true;
        }

        static bool ImportEvents_TestSequence(IEMDevice device, string strConfigParams, Dictionary<string, string> eventConfigs)
        {
            var deviceConfig = EventManager.GetDeviceConfig(device);
            // Test-sequence sources need a test-device config, so other config types fail.
            var testConfig = deviceConfig as IEMTestDeviceConfig;
            if (testConfig == null)
                return false;

            // An empty value keeps the current delay. Otherwise the value must be an integer, or
            // the source fails.
            if (strConfigParams != "")
            {
                int delay;
                if (!int.TryParse(strConfigParams, out delay))
                    return false;
                testConfig.Delay = delay;
            }

            // Each remaining key becomes the title of a new TEST event, and the values are
            // ignored: keys "Step1" and "Step2" add two TEST events with those titles.
            foreach (var pair in eventConfigs)
            {
                string eventTitle = pair.Key;

                var eventConfig = deviceConfig.NewEvent((int)EventType.TEST);

                eventConfig.Title = eventTitle;
            }

            // Saved once after all events are added, unlike the server-device path, which saves
            // per entry.
            EventManager.UpdateDevice(deviceConfig);

            return true;
        }

        public static void ImportActions(string eventConfigFilePath, out string[] failedToImportEventNames)
        {
            IniFile eventsConfig = new IniFile(eventConfigFilePath, checkExistance: false);
            // The map is fetched once, filled across all sections and written back after the loop,
            // so every line that succeeds is saved in one UpdateEventMap call.
            IEMEventMap eventMap = EventManager.GetEventMap();
            List<string> failedList = new List<string>();

            foreach (string sectionName in eventsConfig.GetSections())
            {
                string eventSourceName = sectionName;
                // Null when no device has this title, in which case every key of the section
                // fails.
                var eventSourceDevice = FindDevice(eventSourceName);

                foreach (var pair in eventsConfig.GetKeysAndValues(sectionName))
                {
                    string eventName = pair.Key;
                    var evnt = eventSourceDevice?.FindEvent(eventName);
                    string strActionConfig = pair.Value;
                    IEMAction action;

                    // An unknown source device or event counts as a failed line.
                    if (evnt == null || !ImportAction(strActionConfig, out action))
                    {
                        // Reported as "source : event", for example "Door panel : Opened".
                        var failedEventName = eventSourceName + " : " + eventName;
                        failedList.Add(failedEventName);
                        continue;
                    }

                    // Binds the built action to the event through the event's Identifier.
                    eventMap.AddAction(evnt.Identifier, action);
                }
            }

            EventManager.UpdateEventMap(eventMap);

            failedToImportEventNames = failedList.ToArray();
        }

        static bool ImportAction(string strActionConfig, out IEMAction action)
        {
            action = null;
            // Splits only at the first comma: the action type, then the rest of the line ("" when
            // there is no comma).
            var parameters = strActionConfig.Split(new char[] { ',' }, 2);
            string strActionType = parameters[0].Trim();
            string strConfigParams = (parameters.Length > 1) ? parameters[1].Trim() : "";

            // Type matching ignores case. The three camera types get the whole original line
            // because they split it again into type, device and value.
            switch (strActionType.ToUpper())
            {
                case "PTZ_PRESET":
                case "SHOW_VIDEO":
                case "EMERGENCY_REC":
                    return ImportAction_Camera(strActionConfig, out action);

                // The log text is everything after the first comma, so commas inside it are kept:
                // "EVENT_LOG, Door, open" writes "Door, open".
                case "EVENT_LOG": return ImportAction_EventLog(strConfigParams, out action);

                case "EXECUTE_PROGRAM": return ImportAction_ExecuteProgram(strConfigParams, out action);
				default: break;
			}

            return false;
        }

        static bool ImportAction_Camera(string strActionConfig, out IEMAction action)
        {
            action = null;
            // Splits at every comma into type, device title and value, and at least three fields
            // are needed. "PTZ_PRESET, Cam1, 3" targets device "Cam1" with preset 3, titled
            // "Preset #3".
            var parameters = strActionConfig.Split(new char[] { ',' });
            if (parameters.Length < 3)
                return false;

            string strDeviceName = parameters[1].Trim();
            var device = FindDevice(strDeviceName);
            if (device == null)
                return false;

            var deviceConfig = EventManager.GetDeviceConfig(device);
            IEMActionConfig actionConfig = null;

            switch (parameters[0].Trim().ToUpper())
            {
                // PTZ creates a new action for each line. SHOW_VIDEO and EMERGENCY_REC reuse the
                // device's existing action and overwrite its configuration; a device without one
                // fails the line.
                case "PTZ_PRESET":
                    actionConfig = deviceConfig.NewAction((int)ActionType.ACTION_PTZ);
                    var ptzPresetConfig = (IEMPtzPresetActionConfig)actionConfig;

                    int presetNumber;
                    // The field is not trimmed, but int.TryParse with its default style accepts
                    // the surrounding spaces. A non-numeric preset returns before UpdateDevice.
                    if (!int.TryParse(parameters[2], out presetNumber))
                        return false;

                    actionConfig.Title = "Preset #" + presetNumber;
                    ptzPresetConfig.Preset = presetNumber.ToString();

                    break;

                case "SHOW_VIDEO":
                    action = FindAction(device, (int)ActionType.ACTION_POPUP);
                    if (action == null)
                        return false;
                    actionConfig = deviceConfig.GetActionConfig(action);
                    var popupVideoConfig = (IEMPopupVideoActionConfig)actionConfig;

                    // The camera device title is stored as given and not checked against the
                    // device list.
                    string strCameraDevName = parameters[2].Trim();
                    popupVideoConfig.VideoSource = strCameraDevName;
                    break;

                case "EMERGENCY_REC":
                    action = FindAction(device, (int)ActionType.ACTION_RECORD);
                    if (action == null)
                        return false;
                    actionConfig = deviceConfig.GetActionConfig(action);
                    var recordingConfig = (IEMRecordingActionConfig)actionConfig;

                    int delay;
                    if (!int.TryParse(parameters[2], out delay))
                        return false;

                    recordingConfig.Delay = delay;
                    break;

                default: break;
            }

            // The action is resolved after the device update, through the config's Identifier. For
            // PTZ_PRESET this is the only place action is set.
            EventManager.UpdateDevice(deviceConfig);

            if (actionConfig != null)
                action = DeviceTools.GetAction(device, actionConfig.Identifier);

            return true;
        }

        static bool ImportAction_EventLog(string strConfigParams, out IEMAction action)
        {
            action = null;
            // The log action goes on the first device of type APPLOG, and if there is none the
            // line fails.
            var device = FindDevice((int)DeviceType.APPLOG);
            if (device == null)
                return false;

            var deviceConfig = EventManager.GetDeviceConfig(device);
            // Every EVENT_LOG line creates a separate new action titled "Write log".
            var actionConfig = deviceConfig.NewAction((int)ActionType.ACTION_EVENTS);
            var eventLogConfig = (IEMApplicationLogActionConfig)actionConfig;

            actionConfig.Title = "Write log";
            eventLogConfig.Text = strConfigParams;
            EventManager.UpdateDevice(deviceConfig);
            // Fetched after UpdateDevice through the new config's Identifier, so the caller can
            // bind it in the event map.
            action = DeviceTools.GetAction(device, actionConfig.Identifier);

            return true;
        }

        static bool ImportAction_ExecuteProgram(string strConfigParams, out IEMAction action)
        {
            action = null;
            // Launch actions go on the first device of type APPREL, and if there is none the line
            // fails.
            var device = FindDevice((int)DeviceType.APPREL);
            if (device == null)
                return false;

            var deviceConfig = EventManager.GetDeviceConfig(device);
            // Fields are "options, path[, args]", and a plain split takes at most the first three;
            // fewer than two fail the line.
            // "minimize, app.exe, -x" gives flags 6, path "app.exe" and args "-x": fields are
            // trimmed.
            var parameters = strConfigParams.Split(new char[] { ',' }).Select(p => p.Trim()).ToArray();
            if (parameters.Length < 2)
                return false;

            // Created only after the field count check passes, so a short line adds no action.
            var actionConfig = deviceConfig.NewAction((int)ActionType.ACTION_APPLAUNCH);
            var runProgConfig = (IEMRunProgramActionConfig)actionConfig;

            actionConfig.Title = "Run program";

            string strProgramFilePath = parameters[1];
            string strProgramParams = (parameters.Length > 2) ? parameters[2] : "";
            // The options word comes first and the path second, the reverse of the order they are
            // assigned below.
            string strRunOptions = parameters[0];

            runProgConfig.FilePath = strProgramFilePath;
            runProgConfig.Parameters = strProgramParams;
            runProgConfig.Flags = ParseRunProgramOptions(strRunOptions);

            EventManager.UpdateDevice(deviceConfig);

            action = DeviceTools.GetAction(device, actionConfig.Identifier);

            return true;
        }

        /// <summary>
        /// Compared case-insensitively; "normal" and any unknown word give 2.
        /// </summary>
        static int ParseRunProgramOptions(string strRunFlags)
        {
            switch(strRunFlags.ToLower())
            {
                case "minimize": return 6;
                case "hide": return 0;
                case "normal":
                default: return 2;
            }
        }
    }
}
