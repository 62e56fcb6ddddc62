/*
 * Edits only a device's title. LoadFields fills the text box and locks it when the config's
 * EF_TITLE edit flag is set, SaveFields writes the text back, and any text change marks the editor
 * as changed.
 */
using System;
using System.Windows.Forms;
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator.DeviceEditors
{
    public partial class TitleOnlyDeviceEditor : UserControl, IConfigEditor<IEMDeviceConfig>
    {
        public TitleOnlyDeviceEditor()
        {
            InitializeComponent();
        }

        #region IConfigEditor

        public bool FieldsChanged { get; private set; }

        public bool FieldErrorState { get; private set; }

        public void LoadFields(IEMDeviceConfig config)
        {
            textBoxTitle.Text = config.Title;
            textBoxTitle.Enabled = !config.GetEditFlag(EDIT_FLAG.EF_TITLE);
            // Reset after the Text assignment, because that assignment raises TextChanged, which
            // sets FieldsChanged to true.
            FieldsChanged = false;
        }

        public void SaveFields(IEMDeviceConfig config)
        {
            config.Title = textBoxTitle.Text;
        }

        #endregion

        private void dataField_ValueChanged(object sender, EventArgs e)
        {
            FieldsChanged = true;
        }
    }
}
