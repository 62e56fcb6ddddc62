/*
 * A WinForms editor for a PTZ preset action, made of a title box and a preset combo filled from
 * the device's PTZ preset list. LoadFields copies an action config into the controls, and
 * SaveFields writes them back. Editing the title or changing the preset sets FieldsChanged.
 * FieldErrorState is recomputed on each preset change and is true while no preset is selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator.ActionEditors
{
    public class PtzPresetActionEditor : UserControl, IConfigEditor<IEMActionConfig>
    {
        private IContainer components;
        private TextBox textBoxTitle;
        private Label label1;
        private Label label2;
        private ItemListComboBox itemListComboBoxPresets;

        private readonly IEMServerDeviceConfig deviceConfig;


        /// <summary>
        /// The config must be an IEMServerDeviceConfig, or the cast throws InvalidCastException.
        /// The handler is attached before the list is filled, so any selection change raised while
        /// filling reaches it.
        /// </summary>
        public PtzPresetActionEditor(IEMDeviceConfig config)
        {
            InitializeComponent();

            deviceConfig = (IEMServerDeviceConfig)config;

            itemListComboBoxPresets.SelectedItemChanged += itemListComboBoxPresets_SelectedItemChanged;
            itemListComboBoxPresets.SetItems(deviceConfig.GetPTZPresetList());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PtzPresetActionEditor));
            textBoxTitle = new TextBox();
            label1 = new Label();
            label2 = new Label();
            itemListComboBoxPresets = new ItemListComboBox();
            SuspendLayout();

            resources.ApplyResources(textBoxTitle, "textBoxTitle");
            textBoxTitle.Name = "textBoxTitle";
            textBoxTitle.TextChanged += dataField_ValueChanged;

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(itemListComboBoxPresets, "itemListComboBoxPresets");
            itemListComboBoxPresets.Name = "itemListComboBoxPresets";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(itemListComboBoxPresets);
            Controls.Add(textBoxTitle);
            Controls.Add(label2);
            Controls.Add(label1);
            Name = "PtzPresetActionEditor";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Any change of selection marks the editor dirty, and a null item, meaning nothing is
        /// selected, puts it into the error state.
        /// </summary>
        private void itemListComboBoxPresets_SelectedItemChanged(IEMItem item)
        {
            dataField_ValueChanged(null, EventArgs.Empty);
            FieldErrorState = (item == null);
        }
        #region IConfigEditor Members

        public bool FieldsChanged { get; private set; }
        public bool FieldErrorState { get; private set; }

        public void LoadFields(IEMActionConfig config)
        {
            textBoxTitle.Text = config.Title;
            // The title box is disabled when the config's EF_TITLE edit flag is set.
            textBoxTitle.Enabled = !config.GetEditFlag(EDIT_FLAG.EF_TITLE);

            var actionConfig = (IEMPtzPresetActionConfig)config;
            // With no stored preset, the first list entry is selected and loading ends there.
            if (string.IsNullOrEmpty(actionConfig.Preset))
            {
                itemListComboBoxPresets.SelectFirstItem();
                return;
            }

            // The stored preset value is resolved against the device's current list. FieldsChanged
            // is cleared last because setting Text and selecting an item both run handlers that
            // set it to true.
            IEMItem item = deviceConfig.GetPTZPresetList().GetItemByValue(actionConfig.Preset);
            itemListComboBoxPresets.SelectItem(item);
            FieldsChanged = false;
        }

        /// <summary>
        /// The title is always written back, while Preset keeps its old value when no preset is
        /// selected.
        /// </summary>
        public void SaveFields(IEMActionConfig config)
        {
            config.Title = textBoxTitle.Text;
            var actionConfig = (IEMPtzPresetActionConfig)config;
            if (itemListComboBoxPresets.SelectedItem != null)
            {
                actionConfig.Preset = itemListComboBoxPresets.SelectedItem.Value;
            }
        }
        #endregion
        private void dataField_ValueChanged(object sender, EventArgs e)
        {
            FieldsChanged = true;
        }

    }
}
