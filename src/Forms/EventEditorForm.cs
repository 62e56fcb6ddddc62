/*
 * Fills in the shared config dialog for the events of one device config. The add constructor
 * offers that device's event types, and each pick creates an event inside the device config and
 * passes the previous pick's to RemoveEvent. The edit constructor shows the given event. Only
 * video-lost, VCA and digital-input events get an editor control.
 */
#region

using DVRServerEventsShared;
using Ralsavel.DVRClient.EventConfigurator.DeviceTypes;
using Ralsavel.DVRClient.EventConfigurator.EventEditors;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator.Forms
{
	/// <summary>
	/// Adds an event of a picked type to the device config, or edits the event config given.
	/// </summary>
	internal class EventEditorForm : ConfigEditorForm<IEMEventConfig>
	{
		private readonly IEMDeviceConfig deviceConfig;

		public EventEditorForm(IEMDeviceConfig deviceConfig) : base("Add event")
		{
			// Assigned first, since ChooseType creates the first type's event at once through
			// CreateConfig.
			this.deviceConfig = deviceConfig;
			ChooseType(deviceConfig.GetTypes(CONFIG_TYPE_LIST.CT_EVENT));
		}

		public EventEditorForm(IEMDeviceConfig deviceConfig, IEMEventConfig eventConfig) : base("Edit event")
		{
			this.deviceConfig = deviceConfig;
			ShowConfig(eventConfig);
		}

		protected override IEMEventConfig CreateConfig(IEMType type)
		{
			return deviceConfig.NewEvent(type.Type);
		}

		protected override void DiscardConfig(IEMEventConfig config)
		{
			deviceConfig.RemoveEvent(config);
		}

		protected override IConfigEditor<IEMEventConfig> CreateEditor(IEMEventConfig config)
		{
			switch ((EventType) config.Type)
			{
				case EventType.VIDEO_LOST: return new VideoLostEventEditor();
				case EventType.VCA: return new VcaEventEditor(deviceConfig);
				case EventType.DIGITAL_INPUT: return new DigitalInputEventEditor(deviceConfig);
				default: return null;
			}
		}
	}
}
