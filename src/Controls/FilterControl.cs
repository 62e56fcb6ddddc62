using System;
using System.Windows.Forms;

namespace Ralsavel.DVRClient.EventConfigurator.Controls
{
    /// <summary>
    /// A text box that hands on its text through FilterTextChanged at each edit.
    /// </summary>
    public class FilterControl : UserControl
    {
        private readonly TextBox textBoxFilter = new TextBox { Dock = DockStyle.Fill };

        public FilterControl()
        {
            Controls.Add(textBoxFilter);
            textBoxFilter.TextChanged += (sender, e) => FilterTextChanged?.Invoke(textBoxFilter.Text);
        }

        public event Action<string> FilterTextChanged;
    }
}
