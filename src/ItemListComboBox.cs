using System;
using System.Windows.Forms;
using DVRServerEventsShared;

namespace Ralsavel.DVRClient.EventConfigurator
{
    /// <summary>
    /// A drop-down list of IEMItem titles. SelectedItemChanged hands on the newly selected item,
    /// or null when none is.
    /// </summary>
    public class ItemListComboBox : ComboBox
    {
        public ItemListComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DisplayMember = "Title";
        }

        public event Action<IEMItem> SelectedItemChanged;

        public new IEMItem SelectedItem => (IEMItem) base.SelectedItem;

        public void SetItems(IEMItemList items)
        {
            Items.Clear();
            foreach (var item in items)
                Items.Add(item);
        }

        /// <summary>
        /// An empty list selects nothing, and that is handed on too.
        /// </summary>
        public void SelectFirstItem()
        {
            if (Items.Count > 0)
                SelectedIndex = 0;
            else
                SelectedItemChanged?.Invoke(null);
        }

        /// <summary>
        /// Selects the listed item with the same value; false when the item is null or not listed.
        /// </summary>
        public bool SelectItem(IEMItem item)
        {
            for (var i = 0; item != null && i < Items.Count; i++)
            {
                if (((IEMItem) Items[i]).Value != item.Value) continue;
                SelectedIndex = i;
                return true;
            }
            return false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedItemChanged?.Invoke(SelectedItem);
        }
    }
}
