/*
 * A WinForms editor for a digital-input event, made of a title box, an input combo and a mode
 * combo whose choices depend on the selected input. A new input selection rebuilds the mode list
 * for that input, and a mode change marks the editor dirty and recomputes FieldErrorState.
 * LoadFields selects the stored input first and then looks up its mode in that input's list.
 * SaveFields writes back only the values that are selected. The config passed to the constructor
 * must be an IEMServerDeviceConfig.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator.EventEditors
{
    public class DigitalInputEventEditor : UserControl, IConfigEditor<IEMEventConfig>
    {
        private IContainer components;
        private TextBox textBoxTitle;
        private Label label1;
        private Label label2;
        private Label label3;
        private ItemListComboBox itemListComboBoxInputs;
        private ItemListComboBox itemListComboBoxInputModes;

        private readonly IEMServerDeviceConfig deviceConfig;


        public DigitalInputEventEditor(IEMDeviceConfig config)
        {
            InitializeComponent();

            deviceConfig = (IEMServerDeviceConfig)config;

            itemListComboBoxInputs.SelectedItemChanged += itemListComboBoxInputs_SelectedItemChanged;
            itemListComboBoxInputModes.SelectedItemChanged += itemListComboBoxInputModes_SelectedItemChanged;

            itemListComboBoxInputs.SetItems(deviceConfig.GetDigitalInputList());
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
            var resources = new ComponentResourceManager(typeof(DigitalInputEventEditor));
            textBoxTitle = new TextBox();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            itemListComboBoxInputs = new ItemListComboBox();
            itemListComboBoxInputModes = new ItemListComboBox();
            SuspendLayout();

            resources.ApplyResources(textBoxTitle, "textBoxTitle");
            textBoxTitle.Name = "textBoxTitle";
            textBoxTitle.TextChanged += dataField_ValueChanged;

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            resources.ApplyResources(itemListComboBoxInputs, "itemListComboBoxInputs");
            itemListComboBoxInputs.Name = "itemListComboBoxInputs";

            resources.ApplyResources(itemListComboBoxInputModes, "itemListComboBoxInputModes");
            itemListComboBoxInputModes.Name = "itemListComboBoxInputModes";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(itemListComboBoxInputModes);
            Controls.Add(itemListComboBoxInputs);
            Controls.Add(textBoxTitle);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Name = "DigitalInputEventEditor";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// For a real input the mode list is rebuilt for it and its first mode selected. A null
        /// input goes straight to the mode handler with null, so the editor becomes dirty and
        /// enters the error state.
        /// </summary>
        private void itemListComboBoxInputs_SelectedItemChanged(IEMItem item)
        {
            if (item != null)
            {
                itemListComboBoxInputModes.SetItems(deviceConfig.GetDigitalInputModesList(item));
                itemListComboBoxInputModes.SelectFirstItem();
            }
            else
            {
                itemListComboBoxInputModes_SelectedItemChanged(null);
            }
        }

        private void itemListComboBoxInputModes_SelectedItemChanged(IEMItem item)
        {
            dataField_ValueChanged(null, EventArgs.Empty);
            // An error is reported when either combo has nothing selected.
            FieldErrorState = (item == null || itemListComboBoxInputs.SelectedItem == null);
        }
        #region IConfigEditor Members

        public bool FieldsChanged { get; private set; }
        public bool FieldErrorState { get; private set; }

        public void LoadFields(IEMEventConfig config)
        {
            textBoxTitle.Text = config.Title;
            textBoxTitle.Enabled = !config.GetEditFlag(EDIT_FLAG.EF_TITLE);

            var evConfig = (IEMDigitalInputEventConfig)config;

            // With no stored input, the first input is selected and loading stops before any mode
            // is chosen.
            if (string.IsNullOrEmpty(evConfig.Input))
            {
                itemListComboBoxInputs.SelectFirstItem();
                return;
            }

            IEMItem listItem = deviceConfig.GetDigitalInputList().GetItemByValue(evConfig.Input);
            // When SelectItem returns false, loading ends here, leaving the mode combo as it is
            // and FieldsChanged uncleared.
            if (!itemListComboBoxInputs.SelectItem(listItem)) return;

            // The mode is resolved against the list for the input just found, since each input has
            // its own modes.
            IEMItem modeItem = deviceConfig.GetDigitalInputModesList(listItem).GetItemByValue(evConfig.Mode);
            itemListComboBoxInputModes.SelectItem(modeItem);

            // Cleared last because the earlier assignments and selections run handlers that set it
            // to true.
            FieldsChanged = false;
        }

        /// <summary>
        /// Input and Mode are written separately, and each keeps its old value when its combo has
        /// no selection.
        /// </summary>
        public void SaveFields(IEMEventConfig config)
        {
            config.Title = textBoxTitle.Text;
            var evConfig = (IEMDigitalInputEventConfig)config;

            if (itemListComboBoxInputs.SelectedItem != null)
            {
                evConfig.Input = itemListComboBoxInputs.SelectedItem.Value;
            }
            if (itemListComboBoxInputModes.SelectedItem != null)
            {
                evConfig.Mode = itemListComboBoxInputModes.SelectedItem.Value;
            }
        }
        #endregion
        private void dataField_ValueChanged(object sender, EventArgs e)
        {
            FieldsChanged = true;
        }

    }
}
