/*
 * Turns a drop-down-list combo box into a multi-select box: a borderless CheckedListBox, hosted in
 * a ToolStripDropDown, stands in for the native list. Callers reach the checked list through the
 * forwarding members. Each check change, and each closing of the drop-down, rebuilds the base list
 * as one entry that joins the checked items' text, and selects it.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ZenriLor.Controls
{
    /// <summary>
    /// A combo box whose drop-down is a list of check boxes; the box shows the checked items, separated by
    /// ValueSeparator.
    /// </summary>
    internal class CheckedComboBox : ComboBox
    {
        private readonly CheckedListBox checkedList = new CheckedListBox { BorderStyle = BorderStyle.None };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { Padding = Padding.Empty };

        internal string ValueSeparator { get; set; } = ", ";

        internal CheckedComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            dropDown.Items.Add(new ToolStripControlHost(checkedList) { Padding = Padding.Empty, AutoSize = false });
            dropDown.Closed += (sender, e) => showCheckedItems();
            // ItemCheck is raised before the new state applies, so the rebuild is deferred through
            // BeginInvoke to include the change.
            checkedList.ItemCheck += (sender, e) => BeginInvoke(new Action(showCheckedItems));
        }

        internal bool CheckOnClick
        {
            get { return checkedList.CheckOnClick; }
            set { checkedList.CheckOnClick = value; }
        }

        /// <summary>
        /// Hides ComboBox.Items, so added items go to the checked list; the base list holds only
        /// the summary entry.
        /// </summary>
        internal new CheckedListBox.ObjectCollection Items { get { return checkedList.Items; } }
        internal CheckedListBox.CheckedItemCollection CheckedItems { get { return checkedList.CheckedItems; } }
        internal CheckedListBox.CheckedIndexCollection CheckedIndices { get { return checkedList.CheckedIndices; } }

        internal void SetItemCheckState(int index, CheckState value)
        {
            checkedList.SetItemCheckState(index, value);
        }

        /// <summary>
        /// Opens the list of check boxes under the box instead of the combo box's own list.
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            // Deferred so it runs after the base list has opened; it closes that list and shows
            // the checked list instead.
            BeginInvoke(new Action(() =>
            {
                DroppedDown = false;
                // Clamps the row count to 1..MaxDropDownItems: with 8 allowed and 20 items, 8
                // rows; with no items, 1 row.
                int rows = Math.Max(1, Math.Min(MaxDropDownItems, checkedList.Items.Count));
                checkedList.Size = dropDown.Items[0].Size = new System.Drawing.Size(Width, rows * checkedList.ItemHeight + 4);
                dropDown.Show(this, 0, Height);
                checkedList.Focus();
            }));
        }

        private void showCheckedItems()
        {
            // With nothing checked, the single entry is an empty string.
            base.Items.Clear();
            base.Items.Add(string.Join(ValueSeparator, checkedList.CheckedItems.Cast<object>().Select(item => item.ToString())));
            SelectedIndex = 0;
        }
    }

    /// <summary>
    /// An item of a CheckedComboBox: its name and its value.
    /// </summary>
    internal class CCBoxItem
    {
        internal CCBoxItem(string name, int value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public int Value { get; set; }

        /// <summary>
        /// The checked list shows this text, and showCheckedItems joins it.
        /// </summary>
        public override string ToString() { return Name; }
    }
}
