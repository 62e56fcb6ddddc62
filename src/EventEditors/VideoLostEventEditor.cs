/*
 * Edits the title and delay of a video-lost event config. LoadFields fills the controls and resets
 * FieldsChanged, any edit sets it again, and SaveFields writes the values back.
 */
#region

using System;
using System.Windows.Forms;
using DVRServerEventsShared;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator.EventEditors
{
	public partial class VideoLostEventEditor : UserControl, IConfigEditor<IEMEventConfig>
	{
		public VideoLostEventEditor()
		{
			InitializeComponent();
		}

		public bool FieldsChanged { get; private set; }

		public bool FieldErrorState { get; private set; }

		public void LoadFields(IEMEventConfig config)
		{
			// Common event config
			textBoxTitle.Text = config.Title;
			// The title box is disabled when the config sets EF_TITLE.
			textBoxTitle.Enabled = !config.GetEditFlag(EDIT_FLAG.EF_TITLE);

			// Event specific config
			var evVideoLostConfig = (IEMVideoLostEventConfig) config;
			// Delay is shown in seconds and saved as seconds times 1000, so 5 seconds saves as
			// 5000.
			numericUpDownSec.Value = evVideoLostConfig.Delay/1000;

			FieldsChanged = false;

			// This runs after the reset, so the default title's TextChanged marks the fields as
			// changed.
			if (textBoxTitle.Text == "")
				textBoxTitle.Text = "Video lost";
		}

		public void SaveFields(IEMEventConfig config)
		{
			// Common event config
			config.Title = textBoxTitle.Text;

			// Event specific config
			var evVideoLostConfig = (IEMVideoLostEventConfig) config;
			evVideoLostConfig.Delay = ((int) numericUpDownSec.Value)*1000;
		}

		private void dataField_ValueChanged(object sender, EventArgs e)
		{
			FieldsChanged = true;
		}
	}
}
