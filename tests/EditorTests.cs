/*
 * Opens each event, action and device editor dialog directly on a config taken from EventManager.
 * Each test changes a control in the dialog's editor and checks that OK writes the value back into
 * that same config object. Control reaches a named field of the editor control nested in the
 * dialog. Ok reports whether clicking OK left DialogResult at OK, which is how a refused OK is
 * detected. Devices, events and actions are looked up by identifier, so the ids used must exist in
 * the seeded event file.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DVRServerEventsShared;
using Ralsavel.DVRClient.EventConfigurator.Forms;
using Xunit;

namespace Ralsavel.DVRClient.EventConfigurator.Tests
{
    /// <summary>
    /// Each editor in its dialog, on a config of the seed.
    /// </summary>
    public class EditorTests : TestSupport
    {
        /// <summary>
        /// First throws if no device has that identifier.
        /// </summary>
        private static IEMDevice Device(string id) => EventManager.GetDevices().First(d => d.Identifier == id);

        private static T Shown<T>(T dialog) where T : Form
        {
            // Every dialog is shown before its controls are read or set.
            dialog.Show();
            return dialog;
        }

        private static T Control<T>(Form dialog, string name) => Field<T>(Field<Control>(dialog, "editor"), name);

        private static bool Ok(Form dialog)
        {
            Click(dialog, "buttonOK");
            // When OK is refused, DialogResult is left at something other than OK, and the last
            // test relies on that.
            return dialog.DialogResult == DialogResult.OK;
        }

        private static EventEditorForm EventDialog(string device, string @event, out IEMEventConfig config)
        {
            var deviceConfig = EventManager.GetDeviceConfig(Device(device));
            // The config is handed out so the test can check, after OK, that the dialog wrote into
            // this same object.
            config = deviceConfig.GetEventConfig(Device(device).GetEvent(@event));
            return Shown(new EventEditorForm(deviceConfig, config));
        }

        private static ActionEditorForm ActionDialog(string device, string action, out IEMActionConfig config)
        {
            var deviceConfig = EventManager.GetDeviceConfig(Device(device));
            config = deviceConfig.GetActionConfig(Device(device).GetAction(action));
            return Shown(new ActionEditorForm(deviceConfig, config));
        }

        [Fact]
        public void VideoLostEditorShowsTheDelayInSecondsAndSavesItInMilliseconds()
        {
            var dialog = EventDialog("camera2", "camera2.lost", out var config);
            var seconds = Control<NumericUpDown>(dialog, "numericUpDownSec");
            // The stored delay shows as 5 seconds. Setting 8 is saved as 8 × 1000 = 8000
            // milliseconds.
            Assert.Equal(5, seconds.Value);
            seconds.Value = 8;
            Assert.True(Ok(dialog));
            Assert.Equal(8000, ((IEMVideoLostEventConfig) config).Delay);
        }

        [Fact]
        public void VcaEditorSelectsTheStoredRuleAndTitlesTheEventAfterThePickedOne()
        {
            var dialog = EventDialog("camera2", "camera2.fence", out var config);
            var rules = Control<ItemListComboBox>(dialog, "itemListComboBoxRules");
            // The stored rule is Fence climbing while the title is Fence, so loading keeps the
            // stored title instead of retitling it after the rule.
            Assert.Equal("Fence climbing", rules.SelectedItem.Title);
            Assert.Equal("Fence", Control<TextBox>(dialog, "textBoxTitle").Text);
            // Index 0 is rule r1, Line crossing, and picking it renames the event after that rule.
            rules.SelectedIndex = 0;
            Assert.True(Ok(dialog));
            Assert.Equal(new[] { "r1", "Line crossing" }, new[] { ((IEMVCAEventConfig) config).Rule, config.Title });
        }

        [Fact]
        public void DigitalInputEditorListsTheModesOfThePickedInput()
        {
            var dialog = EventDialog("camera2", "camera2.door", out var config);
            var inputs = Control<ItemListComboBox>(dialog, "itemListComboBoxInputs");
            var modes = Control<ItemListComboBox>(dialog, "itemListComboBoxInputModes");
            // Input 2 and mode Any change are the stored choices that the dialog starts with.
            Assert.Equal(new[] { "Input 2", "Any change" }, new[] { inputs.SelectedItem.Title, modes.SelectedItem.Title });
            // Switching to the first input reloads the mode list with that input's two modes.
            // After OK the config holds input 1 and mode closed.
            inputs.SelectedIndex = 0;
            Assert.Equal(2, modes.Items.Count);
            Assert.True(Ok(dialog));
            var input = (IEMDigitalInputEventConfig) config;
            Assert.Equal(new[] { "1", "closed" }, new[] { input.Input, input.Mode });
        }

        [Fact]
        public void PtzPresetEditorSelectsTheStoredPresetAndSavesThePickedOne()
        {
            var dialog = ActionDialog("camera2", "camera2.gate", out var config);
            var presets = Control<ItemListComboBox>(dialog, "itemListComboBoxPresets");
            Assert.Equal("Gate", presets.SelectedItem.Title);
            // Index 1 is the preset whose stored value is 2.
            presets.SelectedIndex = 1;
            Assert.True(Ok(dialog));
            Assert.Equal("2", ((IEMPtzPresetActionConfig) config).Preset);
        }

        [Fact]
        public void ActivateLayoutEditorLoadsAndSavesTheLayoutName()
        {
            var dialog = ActionDialog("client", "client.entrance", out var config);
            var layout = Control<TextBox>(dialog, "textBoxLayoutName");
            Assert.Equal("Entrance", layout.Text);
            layout.Text = "Lobby";
            Assert.True(Ok(dialog));
            Assert.Equal("Lobby", ((IEMActivateLayoutActionConfig) config).LayoutName);
        }

        [Fact]
        public void TitleOnlyDeviceEditorLocksATitleThatTheConfigFixes()
        {
            // camera1's title box is disabled. The test device's box is enabled, and a change made
            // there is written to its config and raises ConfigChanged.
            var camera = Shown(new DeviceEditorForm(EventManager.GetDeviceConfig(Device("camera1"))));
            Assert.False(Control<TextBox>(camera, "textBoxTitle").Enabled);
            var config = EventManager.GetDeviceConfig(Device("test"));
            var dialog = Shown(new DeviceEditorForm(config));
            var title = Control<TextBox>(dialog, "textBoxTitle");
            Assert.True(title.Enabled);
            title.Text = "Night test";
            Assert.True(Ok(dialog));
            Assert.True(dialog.ConfigChanged);
            Assert.Equal("Night test", config.Title);
        }

        /// <summary>
        /// Camera 1 left without rules, presets and input modes.
        /// </summary>
        [Fact]
        public void OkIsRefusedWhileARequiredChoiceIsMissing()
        {
            var camera = Device("camera1");
            var file = XElement.Load(EventFile);
            // Removes every rule, preset and mode element anywhere under camera1 and saves the
            // file, so the config read next offers none of those choices.
            file.Elements("device").First(d => (string) d.Attribute("id") == "camera1").Descendants().Where(e => e.Name == "rule" || e.Name == "preset" || e.Name == "mode").Remove();
            file.Save(EventFile);
            var config = EventManager.GetDeviceConfig(camera);
            // New events of types 7 and 2 and a new action of type 1 each open with a required
            // list empty, and OK must be refused for all three.
            Assert.False(Ok(Shown(new EventEditorForm(config, config.NewEvent(7)))));
            Assert.False(Ok(Shown(new EventEditorForm(config, config.NewEvent(2)))));
            Assert.False(Ok(Shown(new ActionEditorForm(config, config.NewAction(1)))));
        }
    }
}
