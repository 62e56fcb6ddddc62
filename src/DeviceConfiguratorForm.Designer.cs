namespace Ralsavel.DVRClient.EventConfigurator
{
	partial class DeviceConfiguratorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceConfiguratorForm));
			this.buttonAddDevice = new System.Windows.Forms.Button();
			this.buttonAddEvent = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.treeViewDevices = new System.Windows.Forms.TreeView();
			this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonAddAction = new System.Windows.Forms.Button();
			this.filterControl = new FilterControl();
			this.SuspendLayout();
			// 
			// buttonAddDevice
			// 
			resources.ApplyResources(this.buttonAddDevice, "buttonAddDevice");
			this.buttonAddDevice.Name = "buttonAddDevice";
			this.buttonAddDevice.UseVisualStyleBackColor = true;
			this.buttonAddDevice.Click += new System.EventHandler(this.buttonAddDevice_Click);
			// 
			// buttonAddEvent
			// 
			resources.ApplyResources(this.buttonAddEvent, "buttonAddEvent");
			this.buttonAddEvent.Name = "buttonAddEvent";
			this.buttonAddEvent.UseVisualStyleBackColor = true;
			this.buttonAddEvent.Click += new System.EventHandler(this.buttonAddEvent_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.UseVisualStyleBackColor = true;
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// treeViewDevices
			// 
			resources.ApplyResources(this.treeViewDevices, "treeViewDevices");
			this.treeViewDevices.FullRowSelect = true;
			this.treeViewDevices.HideSelection = false;
			this.treeViewDevices.ImageList = this.imageListIcons;
			this.treeViewDevices.Name = "treeViewDevices";
			this.treeViewDevices.ShowNodeToolTips = true;
			this.treeViewDevices.DoubleClick += new System.EventHandler(this.treeViewDevices_DoubleClick);
			this.treeViewDevices.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewDevices_AfterSelect);
			// 
			// imageListIcons
			// 
			this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
			this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListIcons.Images.SetKeyName(0, "App. log device.png");
			this.imageListIcons.Images.SetKeyName(1, "Run program device.png");
			this.imageListIcons.Images.SetKeyName(2, "Server device.png");
			this.imageListIcons.Images.SetKeyName(3, "Test device.png");
			this.imageListIcons.Images.SetKeyName(4, "Client device.png");
			this.imageListIcons.Images.SetKeyName(5, "COM port device.png");
			this.imageListIcons.Images.SetKeyName(6, "TCP client device.png");
			this.imageListIcons.Images.SetKeyName(7, "Unknown device.png");
			this.imageListIcons.Images.SetKeyName(8, "Action.png");
			this.imageListIcons.Images.SetKeyName(9, "Event.png");
			// 
			// buttonAddAction
			// 
			resources.ApplyResources(this.buttonAddAction, "buttonAddAction");
			this.buttonAddAction.Name = "buttonAddAction";
			this.buttonAddAction.UseVisualStyleBackColor = true;
			this.buttonAddAction.Click += new System.EventHandler(this.buttonAddAction_Click);
			// 
			// filterControl
			// 
			resources.ApplyResources(this.filterControl, "filterControl");
			this.filterControl.Name = "filterControl";
			// 
			// DeviceConfiguratorForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.filterControl);
			this.Controls.Add(this.treeViewDevices);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonAddAction);
			this.Controls.Add(this.buttonAddEvent);
			this.Controls.Add(this.buttonAddDevice);
			this.Name = "DeviceConfiguratorForm";
			this.Load += new System.EventHandler(this.DeviceConfiguratorForm_Load);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button buttonAddDevice;
		private System.Windows.Forms.Button buttonAddEvent;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.TreeView treeViewDevices;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList imageListIcons;
		private System.Windows.Forms.Button buttonAddAction;
		private FilterControl filterControl;
	}
}
