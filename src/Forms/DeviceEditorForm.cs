#region

using DVRServerEventsShared;
using Ralsavel.DVRClient.EventConfigurator.DeviceEditors;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator.Forms
{
	/// <summary>
	/// Makes a device config of a picked type, or edits the one given; every device type has the
	/// title-only editor.
	/// </summary>
	internal class DeviceEditorForm : ConfigEditorForm<IEMDeviceConfig>
	{
		public DeviceEditorForm() : base("Add device")
		{
			ChooseType(EventManager.GetTypes(TYPE_LIST.TL_EMDEVICE));
		}

		public DeviceEditorForm(IEMDeviceConfig deviceConfig) : base("Edit device")
		{
			ShowConfig(deviceConfig);
		}

		protected override IEMDeviceConfig CreateConfig(IEMType type)
		{
			return EventManager.NewDeviceConfig(type.Type);
		}

		protected override IConfigEditor<IEMDeviceConfig> CreateEditor(IEMDeviceConfig config)
		{
			return new TitleOnlyDeviceEditor();
		}
	}
}
