/*
 * Drives the device configurator window the way a user would. Each test gets a new form, selects
 * nodes in the device tree, types into the filter box and clicks buttons. It then checks the tree,
 * which buttons are enabled and what reached the stored event file. Private controls are reached
 * through Field by their field names. Editor dialogs are answered with WhenShown handlers that are
 * registered before the click that opens them. The titles and identifiers expected here are those
 * of the seeded configuration the tests read.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DVRServerEventsShared;
using Ralsavel.DVRClient.EventConfigurator.Forms;
using Xunit;

namespace Ralsavel.DVRClient.EventConfigurator.Tests
{
    public class DeviceConfiguratorFormTests : TestSupport
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from its own form and
        /// its own tree.
        /// </summary>
        private readonly DeviceConfiguratorForm form = new DeviceConfiguratorForm();
        private readonly TreeView tree;

        public DeviceConfiguratorFormTests()
        {
            // Showing the form raises its Load event, and the first test reads the filled tree
            // with no further step, so the tree is fetched only after Show.
            form.Show();
            tree = Field<TreeView>(form, "treeViewDevices");
        }

        /// <summary>
        /// Finds the top-level node by exact title and, when child is given, that node's child by
        /// exact title. First throws when nothing matches, so a mistyped title fails the test.
        /// Setting SelectedNode is what moves the form's buttons and selection properties, and the
        /// selected node is returned.
        /// </summary>
        private TreeNode Select(string device, string child = null)
        {
            var node = tree.Nodes.Cast<TreeNode>().First(n => n.Text == device);
            if (child != null)
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == child);
            return tree.SelectedNode = node;
        }

        private string[] Titles(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        /// <summary>
        /// Writes into the first child control of filterControl, which the tests use as the
        /// filter's text box; the tree is expected to refilter on that change alone.
        /// </summary>
        private void Filter(string text) => Field<Control>(form, "filterControl").Controls[0].Text = text;

        private bool Enabled(string button) => Field<Button>(form, button).Enabled;

        /// <summary>
        /// The order is add event, add action, edit, remove, matching the boolean arrays asserted
        /// below.
        /// </summary>
        private bool[] TargetButtons() => new[] { Enabled("buttonAddEvent"), Enabled("buttonAddAction"), Enabled("buttonEdit"), Enabled("buttonRemove") };

        /// <summary>
        /// Answers the next editor dialog: picks the type when one is named, then runs edit on its
        /// editor control and clicks OK.
        /// </summary>
        private static void Answer<T>(string type, System.Action<Control> edit) where T : Form
        {
            // Only registers the handler. It runs once the dialog appears, so callers set up
            // Answer before the click that opens the dialog.
            WhenShown<T>(dialog =>
            {
                if (type != null)
                {
                    var types = Field<ComboBox>(dialog, "comboBoxType");
                    // The type is matched by its Title; First throws if the dialog lists no type
                    // with that title.
                    types.SelectedItem = types.Items.Cast<IEMType>().First(t => t.Title == type);
                }
                edit(Field<Control>(dialog, "editor"));
                Click(dialog, "buttonOK");
            });
        }

        [Fact]
        public void ListsTheDevicesSortedWithTheirEventsAndActionsUnderTheirIcons()
        {
            // Top-level devices come sorted by title. The camera's three events come before its
            // two actions, even though Show video would sort after Emergency recording.
            Assert.Equal(new[] { "Application log", "Camera 1", "Camera 2", "Operator client", "Run program", "Test sequence" }, Titles(tree.Nodes));
            var camera = Select("Camera 1");
            Assert.Equal(new[] { "Motion detected", "Video lost", "Video restored", "Show video", "Emergency recording" }, Titles(camera.Nodes));
            Assert.Equal(new[] { 2, 9, 8 }, new[] { camera.ImageIndex, camera.Nodes[0].ImageIndex, camera.Nodes[4].ImageIndex });
        }

        [Fact]
        public void FilterKeepsTheDevicesWhoseTitleHoldsTheTextInAnyCase()
        {
            // Upper-case text still keeps both cameras, so the match ignores case.
            Filter("CAMERA");
            Assert.Equal(new[] { "Camera 1", "Camera 2" }, Titles(tree.Nodes));
            // With nothing left in the tree, nothing is selected and all four target buttons go
            // off.
            Filter("zzz");
            Assert.Equal(new[] { false, false, false, false }, TargetButtons());
            // Clearing the filter brings back all six devices, and the buttons come back with add
            // action and edit on, add event and remove off.
            Filter("");
            Assert.Equal(6, tree.Nodes.Count);
            Assert.Equal(new[] { false, true, true, false }, TargetButtons());
        }

        [Fact]
        public void ButtonsFollowTheSelectedItemsRemoveFlagAndItsDevicesTypes()
        {
            Select("Application log");
            // Application log takes actions but no events, and it cannot be removed.
            Assert.Equal(new[] { false, false, true }, new[] { Enabled("buttonRemove"), Enabled("buttonAddEvent"), Enabled("buttonAddAction") });
            // The test event can be removed, and its device takes events but not actions, so Add
            // action stays off.
            Select("Test sequence", "Test 1");
            Assert.Equal(new[] { true, true, false }, new[] { Enabled("buttonRemove"), Enabled("buttonAddEvent"), Enabled("buttonAddAction") });
            Select("Camera 1", "Motion detected");
            // A camera's built-in event keeps Remove off.
            Assert.False(Enabled("buttonRemove"));
        }

        [Fact]
        public void AddsADeviceThatStaysThroughTheFilter()
        {
            Answer<DeviceEditorForm>("Client", editor => Field<TextBox>(editor, "textBoxTitle").Text = "Back office");
            Click(form, "buttonAddDevice");
            // Filtering after the add shows the new device joined the list the filter works on,
            // not just the nodes on screen.
            Filter("office");
            var device = EventManager.GetDevices().Single(d => d.Title == "Back office");
            // Picking the type titled Client stores EM_TYPE.ET_EMDEVICE_TCP_CLIENT as the device's
            // type.
            Assert.Equal((int) EM_TYPE.ET_EMDEVICE_TCP_CLIENT, device.Type);
            Assert.Equal(new[] { "Back office" }, Titles(tree.Nodes));
        }

        [Fact]
        public void RemovesADeviceThatStaysGoneThroughTheFilter()
        {
            // The device is removed while filtered. The later filter "r" would match Run program
            // again if it had only been hidden.
            Filter("run");
            Select("Run program");
            Click(form, "buttonRemove");
            // The removed node was the only one shown, so nothing is selected afterwards.
            Assert.Equal(new[] { false, false, false, false }, TargetButtons());
            Filter("r");
            Assert.DoesNotContain("Run program", Titles(tree.Nodes));
            Assert.Null(Stored("runprogram"));
        }

        [Fact]
        public void EditsADeviceOnDoubleClick()
        {
            Select("Test sequence");
            Answer<DeviceEditorForm>(null, editor => Field<TextBox>(editor, "textBoxTitle").Text = "Night test");
            // The double-click handler is private, so it is invoked by reflection with the tree as
            // sender.
            typeof(DeviceConfiguratorForm).GetMethod("treeViewDevices_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { tree, System.EventArgs.Empty });
            Assert.Equal("Night test", tree.SelectedNode.Text);
            // The new title reaches both the tree node and the stored title attribute.
            Assert.Equal("Night test", (string) Stored("test").Attribute("title"));
        }

        [Fact]
        public void AddsAnEventOfTheTypePickedLast()
        {
            Select("Camera 1", "Video lost");
            // The handler picks index 0 first and then the VCA rule type, showing that OK uses the
            // type selected last.
            WhenShown<EventEditorForm>(dialog =>
            {
                var types = Field<ComboBox>(dialog, "comboBoxType");
                types.SelectedIndex = 0;
                types.SelectedItem = types.Items.Cast<IEMType>().First(t => t.Title == "VCA rule");
                Click(dialog, "buttonOK");
            });
            Click(form, "buttonAddEvent");
            // The new event takes the title of the rule picked by default, Line crossing (rule
            // r1), and becomes the selected node.
            Assert.Equal("Line crossing", tree.SelectedNode.Text);
            // After the add, camera1 has exactly one event flagged EF_REMOVE, and it points at
            // rule r1.
            Assert.Equal(new[] { "r1" }, Stored("camera1").Elements("event").Where(e => (string) e.Attribute("flags") == "EF_REMOVE").Select(e => (string) e.Attribute("rule")));
        }

        [Fact]
        public void AddsAnAction()
        {
            Select("Operator client");
            Answer<ActionEditorForm>("Activate layout", editor =>
            {
                Field<TextBox>(editor, "textBoxTitle").Text = "Show lobby";
                Field<TextBox>(editor, "textBoxLayoutName").Text = "Lobby";
            });
            Click(form, "buttonAddAction");
            Assert.Equal("Show lobby", tree.SelectedNode.Text);
            // The layout name typed in lands on the client device's last action element.
            Assert.Equal("Lobby", (string) Stored("client").Elements("action").Last().Attribute("layoutName"));
        }

        [Fact]
        public void EditsAndRemovesEventsAndActions()
        {
            Select("Camera 2", "Video lost");
            // Editing opens the same dialog, answered without a type so the existing type is kept.
            Answer<EventEditorForm>(null, editor => Field<TextBox>(editor, "textBoxTitle").Text = "Signal gone");
            Click(form, "buttonEdit");
            Select("Operator client", "Show entrance");
            Answer<ActionEditorForm>(null, editor => Field<TextBox>(editor, "textBoxLayoutName").Text = "Lobby");
            Click(form, "buttonEdit");
            Assert.Equal("Signal gone", (string) Stored("camera2.lost").Attribute("title"));
            Assert.Equal("Lobby", (string) Stored("client.entrance").Attribute("layoutName"));
            // Index 2 in sorted order is Camera 2, and its second child now shows the edited
            // title.
            Assert.Equal("Signal gone", Titles(tree.Nodes[2].Nodes)[1]);

            Select("Test sequence", "Test 1");
            Click(form, "buttonRemove");
            Select("Run program", "Notify");
            Click(form, "buttonRemove");
            Assert.Null(Stored("test.1"));
            Assert.Null(Stored("runprogram.notify"));
            // Index 4 is Run program, which has no children once Notify is removed.
            Assert.Empty(tree.Nodes[4].Nodes);
        }

        [Fact]
        public void CancelStoresNothing()
        {
            // The file text is kept so that any write made while cancelling shows up as a
            // difference.
            var before = File.ReadAllText(EventFile);
            Select("Camera 2", "Fence");
            // The first cancel follows Add event. The second follows Edit after the title was
            // changed. Neither may write the file or move the selection.
            WhenShown<EventEditorForm>(dialog => Click(dialog, "buttonCancel"));
            Click(form, "buttonAddEvent");
            WhenShown<EventEditorForm>(dialog =>
            {
                Field<TextBox>(Field<Control>(dialog, "editor"), "textBoxTitle").Text = "Changed";
                Click(dialog, "buttonCancel");
            });
            Click(form, "buttonEdit");
            Assert.Equal(before, File.ReadAllText(EventFile));
            Assert.Equal("Fence", tree.SelectedNode.Text);
        }

        [Fact]
        public void OkClosesTheWindowAndGivesTheSelection()
        {
            Select("Camera 2", "Fence");
            // With an event selected SelectedAction is null, and with an action selected
            // SelectedEvent is null. That is why ?. is used on whichever one is expected to be
            // null.
            Assert.Equal(new[] { "camera2", "camera2.fence", null }, new[] { form.SelectedDevice.Identifier, form.SelectedEvent.Identifier, form.SelectedAction?.Identifier });
            Select("Camera 2", "Gate view");
            Assert.Equal(new[] { "camera2", null, "camera2.gate" }, new[] { form.SelectedDevice.Identifier, form.SelectedEvent?.Identifier, form.SelectedAction.Identifier });
            Click(form, "buttonOK");
            Assert.Equal(DialogResult.OK, form.DialogResult);
            // OK sets DialogResult and hides the form.
            Assert.False(form.Visible);
        }
    }
}
