/*
 * Edits the title and layout name of an activate-layout action config. LoadFields fills the text
 * boxes, any text change sets FieldsChanged, and SaveFields copies both values back.
 */
#region

using System;
using System.Windows.Forms;
using DVRServerEventsShared;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator.ActionEditors
{
	public partial class ActivateLayoutActionEditor : UserControl, IConfigEditor<IEMActionConfig>
	{
		public ActivateLayoutActionEditor()
		{
			InitializeComponent();
		}

		public bool FieldsChanged { get; private set; }

		public bool FieldErrorState { get; private set; }

		public void LoadFields(IEMActionConfig config)
		{
			// Common action config
			textBoxTitle.Text = config.Title;
			// The title box is disabled when the config sets EF_TITLE.
			textBoxTitle.Enabled = !config.GetEditFlag(EDIT_FLAG.EF_TITLE);

			// Action specific config
			var actionConfig = (IEMActivateLayoutActionConfig) config;
			textBoxLayoutName.Text = actionConfig.LayoutName;

			// The reset comes after the text boxes are filled, because filling them fires
			// TextChanged.
			FieldsChanged = false;
		}

		public void SaveFields(IEMActionConfig config)
		{
			// Common action config
			config.Title = textBoxTitle.Text;

			// Action specific config
			var actionConfig = (IEMActivateLayoutActionConfig) config;
			// The cast above requires an activate-layout action config; any other config type
			// throws.
			actionConfig.LayoutName = textBoxLayoutName.Text;
		}

		private void dataField_ValueChanged(object sender, EventArgs e)
		{
			FieldsChanged = true;
		}
	}
}
