/*
 * Edits a VCA event, with a combo box listing the VCA rules of the server device passed to the
 * constructor. Choosing a rule marks the editor changed, copies the rule's title into the title
 * box, and sets the error state when no rule is chosen. LoadFields selects the stored rule, or the
 * first one when none is stored, and SaveFields writes back the title and the chosen rule's value.
 */
using System;
using System.Windows.Forms;
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator.EventEditors
{
    public partial class VcaEventEditor : UserControl, IConfigEditor<IEMEventConfig>
    {
        readonly IEMServerDeviceConfig deviceConfig;

        public VcaEventEditor(IEMDeviceConfig config)
        {
            InitializeComponent();
            
            deviceConfig = (IEMServerDeviceConfig)config;

            // Attached before SetItems, so any selection change raised while the list is filled is
            // already handled.
            itemListComboBoxRules.SelectedItemChanged += itemListComboBoxRules_SelectedItemChanged;
            itemListComboBoxRules.SetItems(deviceConfig.GetVCARuleList());
        }

        void itemListComboBoxRules_SelectedItemChanged(IEMItem item)
        {
            dataField_ValueChanged(null, EventArgs.Empty);
            FieldErrorState = item == null;

            if (item != null) textBoxTitle.Text = item.Title;
        }

        #region IConfigEditor

        public bool FieldsChanged { get; private set; }

        public bool FieldErrorState { get; private set; }

        public void LoadFields(IEMEventConfig config)
        {
            var vcaConfig = (IEMVCAEventConfig)config;

            if (string.IsNullOrEmpty(vcaConfig.Rule)) itemListComboBoxRules.SelectFirstItem();
            else
            {
                var item = this.deviceConfig.GetVCARuleList().GetItemByValue(vcaConfig.Rule);
                itemListComboBoxRules.SelectItem(item);
            }

            if(!string.IsNullOrEmpty(config.Title))
            {
                textBoxTitle.Text = config.Title;
                textBoxTitle.Enabled = !config.GetEditFlag(EDIT_FLAG.EF_TITLE);
            }


            // Compares with the stored title instead of clearing the flag: an empty stored title
            // with first rule "Zone A" leaves "Zone A" in the box, so the editor starts out
            // changed.
            this.FieldsChanged = (textBoxTitle.Text != config.Title);
        }

        public void SaveFields(IEMEventConfig config)
        {
            config.Title = this.textBoxTitle.Text;

            var vcaConfig = (IEMVCAEventConfig)config;
            if (itemListComboBoxRules.SelectedItem != null)
                vcaConfig.Rule = itemListComboBoxRules.SelectedItem.Value;
        }

        #endregion

        private void dataField_ValueChanged(object sender, EventArgs e)
        {
            FieldsChanged = true;
        }
    }
}
