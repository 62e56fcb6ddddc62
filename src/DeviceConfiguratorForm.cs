/*
 * Lets the user browse, add, edit and remove event-manager devices along with their events and
 * actions. At load, each device becomes a tree node whose Tag holds the device and whose children
 * hold its events and actions. These nodes are kept sorted in deviceNodes, and a filtered subset
 * is shown in treeViewDevices whenever the filter text changes. Selecting a node sets the buttons
 * from the device configuration's edit flags. Each button uses GetItemType to reach a static
 * helper, which gets the config from EventManager, shows an editor dialog and writes the config
 * back with UpdateDevice.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DVRServerEventsShared;
using Ralsavel.DVRClient.EventConfigurator.Controls;
using Ralsavel.DVRClient.EventConfigurator.Forms;
using Ralsavel.DVRClientTasks;
using Ralsavel.ServerShared.Tools;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator
{
	public partial class DeviceConfiguratorForm : ClientTaskMainForm
	{
		/// <summary>
		/// Sorted master list of top-level device nodes; the visible tree is refilled from this
		/// list on every filter change, so devices are read from EventManager only once, at load.
		/// </summary>
		private readonly List<TreeNode> deviceNodes = new List<TreeNode>();

		public DeviceConfiguratorForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent, so it overrides the designer's true; node
			// identifiers stay in ToolTipText but are not shown.
			treeViewDevices.ShowNodeToolTips = false;
		}

		private void DeviceConfiguratorForm_Load(object sender, EventArgs e)
		{
			// Enabled only when EventManager reports at least one device type that can be created.
			buttonAddDevice.Enabled = EventManager.GetTypes(TYPE_LIST.TL_EMDEVICE).Count > 0;

			// Each filter edit rebuilds the visible tree from deviceNodes.
			filterControl.FilterTextChanged += FilterDeviceList;
			FillDeviceList();
		}

		#region Device, event, action creation, deletion and editing
		#region Device, event, action node generation functions

		/// <summary>
		/// Every event gets index 9, the event icon's position in imageListIcons.
		/// </summary>
		private static int GetImageIndex(IEMEvent e)
		{
			return 9;
		}

		private static TreeNode CreateEventNode(IEMEvent e)
		{
			var imageIndex = GetImageIndex(e);
			return new TreeNode
			{
				Text = e.Title,
				Tag = e,
				ToolTipText = e.Identifier,
				ImageIndex = imageIndex,
				SelectedImageIndex = imageIndex
			};
		}

		/// <summary>
		/// Every action gets index 8, the action icon's position in imageListIcons.
		/// </summary>
		private static int GetImageIndex(IEMAction a)
		{
			return 8;
		}

		private static TreeNode CreateActionNode(IEMAction a)
		{
			var imageIndex = GetImageIndex(a);
			return new TreeNode
			{
				Text = a.Title,
				Tag = a,
				ToolTipText = a.Identifier,
				ImageIndex = imageIndex,
				SelectedImageIndex = imageIndex
			};
		}

		/// <summary>
		/// Maps the device type to its icon position in imageListIcons; any type not listed falls
		/// to 7, the unknown-device icon.
		/// </summary>
		private static int GetImageIndex(IEMDevice d)
		{
			switch ((EM_TYPE) d.Type)
			{
				case EM_TYPE.ET_EMDEVICE_APPLICATION_LOG:
					return 0;
				case EM_TYPE.ET_EMDEVICE_RUN_PROGRAM:
					return 1;
				case EM_TYPE.ET_EMDEVICE_SERVER:
					return 2;
				case EM_TYPE.ET_EMDEVICE_SET_TEST:
					return 3;
				case EM_TYPE.ET_EMDEVICE_TCP_CLIENT:
					return 4;
				case EM_TYPE.ET_EMDEVICE_COM_PORT:
					return 5;
				case EM_TYPE.ET_EMDEVICE_REMOTE_TCP_CLIENT:
					return 6;
				default:
					return 7;
			}
		}

		/// <summary>
		/// Children are added events first, then actions, each with its object in Tag; GetItemType
		/// and GetDeviceNode depend on these Tags.
		/// </summary>
		private static TreeNode CreateDeviceNode(IEMDevice es)
		{
			var imageIndex = GetImageIndex(es);
			var n = new TreeNode
			{
				Text = es.Title,
				Tag = es,
				ToolTipText = es.Identifier,
				ImageIndex = imageIndex,
				SelectedImageIndex = imageIndex
			};
			foreach (var e in es.Events)
			{
				n.Nodes.Add(CreateEventNode(e));
			}

			foreach (var a in es.Actions)
			{
				n.Nodes.Add(CreateActionNode(a));
			}

			return n;
		}

		/// <summary>
		/// Classifies a node by the runtime type of its Tag; a node whose Tag is none of the three,
		/// or a null node, makes this fail.
		/// </summary>
		private static NodeType GetItemType(TreeNode item)
		{
			if (item.Tag is IEMDevice)
				return NodeType.Device;
			if (item.Tag is IEMEvent)
				return NodeType.Event;
			if (item.Tag is IEMAction)
				return NodeType.Action;
			throw new ApplicationException("Bad line type");
		}

		/// <summary>
		/// Children sit only one level below a device, so the parent of an event or action node is
		/// always its device node.
		/// </summary>
		private static TreeNode GetDeviceNode(TreeNode node)
		{
			switch (GetItemType(node))
			{
				case NodeType.Device:
					return node;
				case NodeType.Event:
					return node.Parent;
				case NodeType.Action:
					return node.Parent;
				default:
					throw new ApplicationException();
			}
		}

		#endregion

		private void FillDeviceList()
		{
			// Fill deviceNodes
			foreach (var device in EventManager.GetDevices())
			{
				var n = CreateDeviceNode(device);
				deviceNodes.Add(n);
			}
			// Ordinal comparison is case-sensitive by code point, so "Zone" sorts before "alarm"
			// because 'Z' is below 'a'.
			deviceNodes.Sort((node1, node2) => string.Compare(node1.Text, node2.Text, StringComparison.Ordinal));

			// Show deviceNodes
			FilterDeviceList("");
		}

		private void FilterDeviceList(string filterText)
		{
			// Matches are tested on the node title, ignoring case.
			var filteredNodes = TreeViewTools.FilterNodes(deviceNodes, node => StringTools.Contains(node.Text, filterText, StringComparison.OrdinalIgnoreCase));
			
			treeViewDevices.Nodes.Clear();
			treeViewDevices.Nodes.AddRange(filteredNodes.ToArray());
			treeViewDevices.ExpandAll();
			// Setting SelectedNode raises AfterSelect, which sets the button states; when nothing
			// matches, no node is selected and AfterSelect's no-selection branch is run here.
			if (treeViewDevices.Nodes.Count > 0)
			{
				treeViewDevices.SelectedNode = treeViewDevices.Nodes[0];
			}
			else
			{
				treeViewDevices_AfterSelect(treeViewDevices, null);
			}
		}

		private void treeViewDevices_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// With no selection, the buttons that need a target are disabled.
			if (treeViewDevices.SelectedNode is null)
			{
				buttonAddEvent.Enabled = false;
				buttonAddAction.Enabled = false;
				buttonEdit.Enabled = false;
				buttonRemove.Enabled = false;
				return;
			}
			var selectedNode = treeViewDevices.SelectedNode;
			var type = GetItemType(selectedNode);
			// Edit flags and addable types come from the owning device's config, even when an
			// event or action is selected.
			var deviceNode = GetDeviceNode(selectedNode);
			var device = (IEMDevice) deviceNode.Tag;
			var config = EventManager.GetDeviceConfig(device);
			if (type == NodeType.Device)
			{
				buttonRemove.Enabled = config.GetEditFlag(EDIT_FLAG.EF_REMOVE);
			}
			if (type == NodeType.Event)
			{
				var ev = (IEMEvent) selectedNode.Tag;
				var evConfig = config.GetEventConfig(ev);
				buttonRemove.Enabled = evConfig.GetEditFlag(EDIT_FLAG.EF_REMOVE);
			}
			else if (type == NodeType.Action)
			{
				var a = (IEMAction) selectedNode.Tag;
				var aConfig = config.GetActionConfig(a);
				buttonRemove.Enabled = aConfig.GetEditFlag(EDIT_FLAG.EF_REMOVE);
			}
			// Add buttons depend on whether the device config offers any event or action types.
			buttonAddEvent.Enabled = config.GetTypes(CONFIG_TYPE_LIST.CT_EVENT).Count > 0;
			buttonAddAction.Enabled = config.GetTypes(CONFIG_TYPE_LIST.CT_ACTION).Count > 0;
			buttonEdit.Enabled = true;
		}

		#region Device operations

		/// <summary>
		/// The editor starts without a config; on OK its Config is stored by UpdateDevice, whose
		/// returned device is the result, and a cancel returns null.
		/// </summary>
		public static IEMDevice AddDevice(IWin32Window dialogOwner)
		{
			var editorForm = new DeviceEditorForm();
			return editorForm.ShowDialog(dialogOwner) == DialogResult.OK ? EventManager.UpdateDevice(editorForm.Config) : null;
		}

		/// <summary>
		/// On OK, the device config handed to the editor is written back, and the new event is
		/// looked up in the returned device by the identifier from the editor's Config.
		/// </summary>
		public static IEMEvent AddEvent(IEMDevice device, IWin32Window dialogOwner)
		{
			var config = EventManager.GetDeviceConfig(device);
			var editorForm = new EventEditorForm(config);
			if (editorForm.ShowDialog(dialogOwner) == DialogResult.OK)
			{
				device = EventManager.UpdateDevice(config);
				return DeviceTools.GetEvent(device, editorForm.Config.Identifier);
			}
			return null;
		}

		public static IEMAction AddAction(IEMDevice device, IWin32Window dialogOwner)
		{
			var config = EventManager.GetDeviceConfig(device);
			var editorForm = new ActionEditorForm(config);
			if (editorForm.ShowDialog(dialogOwner) == DialogResult.OK)
			{
				device = EventManager.UpdateDevice(config);
				return DeviceTools.GetAction(device, editorForm.Config.Identifier);
			}
			return null;
		}

		/// <summary>
		/// Returns null both on cancel and when the editor reports no change, so nothing is written
		/// and callers leave the tree as it is.
		/// </summary>
		public static IEMDevice EditDevice(IEMDevice device, IWin32Window dialogOwner)
		{
			var config = EventManager.GetDeviceConfig(device);
			var editorForm = new DeviceEditorForm(config);
			return editorForm.ShowDialog(dialogOwner) == DialogResult.OK && editorForm.ConfigChanged ? EventManager.UpdateDevice(config) : null;
		}

		/// <summary>
		/// The editor gets the device config and the event's config; after a write, the event is
		/// found again in the returned device by its identifier.
		/// </summary>
		public static IEMEvent EditEvent(IEMDevice device, IEMEvent @event, IWin32Window dialogOwner)
		{
			var config = EventManager.GetDeviceConfig(device);
			var eventConfig = config.GetEventConfig(@event);
			var editorForm = new EventEditorForm(config, eventConfig);
			if (editorForm.ShowDialog(dialogOwner) == DialogResult.OK && editorForm.ConfigChanged)
			{
				device = EventManager.UpdateDevice(config);
				return DeviceTools.GetEvent(device, eventConfig.Identifier);
			}
			return null;
		}

		public static IEMAction EditAction(IEMDevice device, IEMAction action, IWin32Window dialogOwner)
		{
			var config = EventManager.GetDeviceConfig(device);
			var actionConfig = config.GetActionConfig(action);
			var editorForm = new ActionEditorForm(config, actionConfig);
			if (editorForm.ShowDialog(dialogOwner) == DialogResult.OK && editorForm.ConfigChanged)
			{
				device = EventManager.UpdateDevice(config);
				return DeviceTools.GetAction(device, actionConfig.Identifier);
			}
			return null;
		}

		/// <summary>
		/// Passes the device config to EventManager.RemoveDevice and then to UpdateDevice.
		/// </summary>
		public static void RemoveDevice(IEMDevice device)
		{
			var config = EventManager.GetDeviceConfig(device);
			EventManager.RemoveDevice(config);
			EventManager.UpdateDevice(config);
		}

		/// <summary>
		/// Removes the event's config from the device config, then stores the whole device config.
		/// </summary>
		public static void RemoveEvent(IEMDevice device, IEMEvent @event)
		{
			var config = EventManager.GetDeviceConfig(device);
			var eventConfig = config.GetEventConfig(@event);
			config.RemoveEvent(eventConfig);
			EventManager.UpdateDevice(config);
		}

		public static void RemoveAction(IEMDevice device, IEMAction action)
		{
			var config = EventManager.GetDeviceConfig(device);
			var actionConfig = config.GetActionConfig(action);
			config.RemoveAction(actionConfig);
			EventManager.UpdateDevice(config);
		}
		#endregion

		/// <summary>
		/// A new device node goes into deviceNodes and the visible tree, then is selected and expanded.
		/// </summary>
		private void buttonAddDevice_Click(object sender, EventArgs e)
		{
			var device = AddDevice(this);
			if (device != null)
			{
				var dn = CreateDeviceNode(device);
				deviceNodes.Add(dn);
				treeViewDevices.Nodes.Add(dn);
				treeViewDevices.SelectedNode = dn;
				dn.Expand();
			}
		}

		/// <summary>
		/// Works whichever of device, event or action is selected, because the event is added under
		/// the owning device node; a selection is required.
		/// </summary>
		private void buttonAddEvent_Click(object sender, EventArgs e)
		{
			var selectedNode = treeViewDevices.SelectedNode;
			var deviceNode = GetDeviceNode(selectedNode);
			var ev = AddEvent((IEMDevice) deviceNode.Tag, this);
			if (ev != null)
			{
				var en = CreateEventNode(ev);
				deviceNode.Nodes.Add(en);
				treeViewDevices.SelectedNode = en;
				deviceNode.Expand();
			}
		}

		private void buttonAddAction_Click(object sender, EventArgs e)
		{
			var selectedNode = treeViewDevices.SelectedNode;
			var deviceNode = GetDeviceNode(selectedNode);
			var a = AddAction((IEMDevice) deviceNode.Tag, this);
			if (a != null)
			{
				var an = CreateActionNode(a);
				deviceNode.Nodes.Add(an);
				treeViewDevices.SelectedNode = an;
				deviceNode.Expand();
			}
		}

		/// <summary>
		/// Expects a device node to be selected, which buttonEdit_Click ensures; only the node
		/// title is refreshed.
		/// </summary>
		private void buttonEditDevice_Click(object sender, EventArgs e)
		{
			var deviceNode = treeViewDevices.SelectedNode;
			var device = EditDevice((IEMDevice) deviceNode.Tag, this);
			if (device != null)
			{
				deviceNode.Text = device.Title;
			}
		}

		/// <summary>
		/// The returned event is used only for its new title.
		/// </summary>
		private void buttonEditEvent_Click(object sender, EventArgs e)
		{
			var eventNode = treeViewDevices.SelectedNode;
			var deviceNode = GetDeviceNode(treeViewDevices.SelectedNode);
			var ev = EditEvent((IEMDevice) deviceNode.Tag, (IEMEvent) eventNode.Tag, this);
			if (ev != null)
			{
				eventNode.Text = ev.Title;
			}
		}

		private void buttonEditAction_Click(object sender, EventArgs e)
		{
			var actionNode = treeViewDevices.SelectedNode;
			var deviceNode = GetDeviceNode(actionNode);
			var a = EditAction((IEMDevice) deviceNode.Tag, (IEMAction) actionNode.Tag, this);
			if (a != null)
			{
				actionNode.Text = a.Title;
			}
		}

		/// <summary>
		/// Sends the edit to the handler for the selected node's kind.
		/// </summary>
		private void buttonEdit_Click(object sender, EventArgs e)
		{
			switch (GetItemType(treeViewDevices.SelectedNode))
			{
				case NodeType.Device:
					buttonEditDevice_Click(sender, e);
					break;
				case NodeType.Event:
					buttonEditEvent_Click(sender, e);
					break;
				case NodeType.Action:
					buttonEditAction_Click(sender, e);
					break;
			}
		}

		/// <summary>
		/// A double-click edits just as the Edit button does.
		/// </summary>
		private void treeViewDevices_DoubleClick(object sender, EventArgs e)
		{
			buttonEdit_Click(sender, e);
		}

		/// <summary>
		/// The removal is stored before the node leaves the tree and deviceNodes; when no node is
		/// left selected, the buttons are set for no selection.
		/// </summary>
		private void buttonRemoveDevice_Click(object sender, EventArgs e)
		{
			var deviceNode = treeViewDevices.SelectedNode;
			RemoveDevice((IEMDevice) deviceNode.Tag);
			deviceNodes.Remove(deviceNode);
			treeViewDevices.Nodes.Remove(deviceNode);
			if (treeViewDevices.SelectedNode is null)
			{
				treeViewDevices_AfterSelect(treeViewDevices, null);
			}
		}

		private void buttonRemoveEvent_Click(object sender, EventArgs e)
		{
			var eventNode = treeViewDevices.SelectedNode;
			var deviceNode = GetDeviceNode(eventNode);
			RemoveEvent((IEMDevice) deviceNode.Tag, (IEMEvent) eventNode.Tag);
			deviceNode.Nodes.Remove(eventNode);
		}

		private void buttonRemoveAction_Click(object sender, EventArgs e)
		{
			var actionNode = treeViewDevices.SelectedNode;
			var deviceNode = GetDeviceNode(actionNode);
			RemoveAction((IEMDevice) deviceNode.Tag, (IEMAction) actionNode.Tag);
			deviceNode.Nodes.Remove(actionNode);
		}

		/// <summary>
		/// Sends the removal to the handler for the selected node's kind.
		/// </summary>
		private void buttonRemove_Click(object sender, EventArgs e)
		{
			switch (GetItemType(treeViewDevices.SelectedNode))
			{
				case NodeType.Device:
					buttonRemoveDevice_Click(sender, e);
					break;
				case NodeType.Event:
					buttonRemoveEvent_Click(sender, e);
					break;
				case NodeType.Action:
					buttonRemoveAction_Click(sender, e);
					break;
			}
		}

		#endregion

		private void buttonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Gives the owning device for any selected node, so it is non-null for device, event and
		/// action selections alike.
		/// </summary>
		public IEMDevice SelectedDevice
		{
			get
			{
				if (treeViewDevices.SelectedNode is null)
					return null;
				var deviceNode = GetDeviceNode(treeViewDevices.SelectedNode);
				return (IEMDevice) deviceNode.Tag;
			}
		}

		/// <summary>
		/// Non-null only when an event node is selected.
		/// </summary>
		public IEMEvent SelectedEvent
		{
			get
			{
				if (treeViewDevices.SelectedNode is null)
					return null;
				return GetItemType(treeViewDevices.SelectedNode) == NodeType.Event ? (IEMEvent) treeViewDevices.SelectedNode.Tag : null;
			}
		}

		public IEMAction SelectedAction
		{
			get
			{
				if (treeViewDevices.SelectedNode is null)
					return null;
				return GetItemType(treeViewDevices.SelectedNode) == NodeType.Action ? (IEMAction) treeViewDevices.SelectedNode.Tag : null;
			}
		}

		/// <summary>
		/// Kind of tree node, derived from the runtime type of its Tag.
		/// </summary>
		private enum NodeType
		{
			Device,
			Event,
			Action
		};
	}
}
