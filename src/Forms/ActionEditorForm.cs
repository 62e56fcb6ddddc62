/*
 * Fills in the shared config dialog for the actions of one device config. The add constructor
 * offers that device's action types, and each pick creates an action inside the device config and
 * passes the previous pick's to RemoveAction. The edit constructor shows the given action, and the
 * editor control follows the action type.
 */
#region

using DVRServerEventsShared;
using Ralsavel.DVRClient.EventConfigurator.ActionEditors;
using Ralsavel.DVRClient.EventConfigurator.DeviceTypes;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator.Forms
{
	/// <summary>
	/// Adds an action of a picked type to the device config, or edits the action config given.
	/// </summary>
	internal class ActionEditorForm : ConfigEditorForm<IEMActionConfig>
	{
		private readonly IEMDeviceConfig deviceConfig;

		public ActionEditorForm(IEMDeviceConfig deviceConfig) : base("Add action")
		{
			// Set before ChooseType, which selects the first type at once and so calls
			// CreateConfig, which needs this field.
			this.deviceConfig = deviceConfig;
			ChooseType(deviceConfig.GetTypes(CONFIG_TYPE_LIST.CT_ACTION));
		}

		public ActionEditorForm(IEMDeviceConfig deviceConfig, IEMActionConfig actionConfig) : base("Edit action")
		{
			this.deviceConfig = deviceConfig;
			ShowConfig(actionConfig);
		}

		protected override IEMActionConfig CreateConfig(IEMType type)
		{
			return deviceConfig.NewAction(type.Type);
		}

		protected override void DiscardConfig(IEMActionConfig config)
		{
			deviceConfig.RemoveAction(config);
		}

		protected override IConfigEditor<IEMActionConfig> CreateEditor(IEMActionConfig config)
		{
			switch ((ActionType) config.Type)
			{
				case ActionType.ACTION_PTZ: return new PtzPresetActionEditor(deviceConfig);
				case ActionType.ACTION_ACTIVATE_LAYOUT: return new ActivateLayoutActionEditor();
				default: return null;
			}
		}
	}
}
