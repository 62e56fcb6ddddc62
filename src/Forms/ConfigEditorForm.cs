/*
 * The dialog that the device, event and action editors share. Given no config, it lists the types
 * that can be made and makes a new config of the picked type; given one, it edits that. The
 * editor control for the config's type is shown below (a type with none shows none). OK saves the
 * editor's fields into Config, but is refused while the editor reports a missing required choice;
 * Cancel writes nothing.
 */
#region

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DVRServerEventsShared;

#endregion

namespace Ralsavel.DVRClient.EventConfigurator.Forms
{
	internal abstract class ConfigEditorForm<T> : Form where T : class
	{
		private readonly Label labelType = new Label { Text = "Type", Location = new Point(12, 15), Size = new Size(60, 17) };
		private readonly ComboBox comboBoxType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Title", Location = new Point(75, 12), Size = new Size(250, 21) };
		private readonly Button buttonOK = new Button { Text = "OK", Size = new Size(75, 23) };
		private readonly Button buttonCancel = new Button { Text = "Cancel", Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
		private IConfigEditor<T> editor;

		protected ConfigEditorForm(string text)
		{
			Text = text;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			buttonOK.Click += buttonOK_Click;
			Controls.AddRange(new Control[] { buttonOK, buttonCancel });
		}

		/// <summary>
		/// The config edited, or made from the type picked last.
		/// </summary>
		public T Config { get; private set; }

		/// <summary>
		/// Whether the editor's fields changed since they were loaded.
		/// </summary>
		public bool ConfigChanged => editor != null && editor.FieldsChanged;

		protected abstract T CreateConfig(IEMType type);

		/// <summary>
		/// Undoes CreateConfig when another type is picked.
		/// </summary>
		protected virtual void DiscardConfig(T config)
		{
		}

		protected abstract IConfigEditor<T> CreateEditor(T config);

		protected void ChooseType(IEMTypes types)
		{
			Controls.AddRange(new Control[] { labelType, comboBoxType });
			comboBoxType.Items.AddRange(types.Cast<object>().ToArray());
			comboBoxType.SelectedIndexChanged += (sender, e) =>
			{
				if (Config != null)
					DiscardConfig(Config);
				ShowConfig(CreateConfig((IEMType) comboBoxType.SelectedItem));
			};
			if (comboBoxType.Items.Count > 0)
				comboBoxType.SelectedIndex = 0;
		}

		protected void ShowConfig(T config)
		{
			Config = config;
			var top = comboBoxType.Parent == this ? comboBoxType.Bottom + 9 : 12;
			((Control) editor)?.Dispose();
			editor = CreateEditor(config);
			var control = (Control) editor;
			if (control != null)
			{
				control.Location = new Point(12, top);
				Controls.Add(control);
				editor.LoadFields(config);
				top = control.Bottom + 9;
			}
			var width = Math.Max(control?.Right ?? 0, comboBoxType.Right) + 12;
			buttonCancel.Location = new Point(width - buttonCancel.Width - 12, top);
			buttonOK.Location = new Point(buttonCancel.Left - buttonOK.Width - 6, top);
			ClientSize = new Size(width, buttonOK.Bottom + 12);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (editor != null)
			{
				if (editor.FieldErrorState)
					return;
				editor.SaveFields(Config);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
