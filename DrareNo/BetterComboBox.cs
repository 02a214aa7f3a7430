/*
 * Keeps a combo box's typed text and its list selection in step, and records whether the final
 * text names a list item. Typing selects the first item whose TypeConverter string equals the
 * text. Validation, a selection change or Enter then decides between a list value and a custom
 * one.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace DrareNo
{
    public class BetterComboBox : ComboBox
    {
        /// <summary>
        /// Set only by the Validated handler, and stays false until a validation matches an item.
        /// </summary>
        bool valueBelongsToList = false;

        public BetterComboBox()
        {
            SelectedValueChanged += new EventHandler(BetterComboBox_SelectedValueChanged);
            Validated += new EventHandler(BetterComboBox_Validated);
            KeyPress += new KeyPressEventHandler(BetterComboBox_KeyPress);
            TextChanged += new EventHandler(BetterComboBox_TextChanged);
        }

        public bool ValueBelongsToList { get { return valueBelongsToList; } }
        public bool IsCustomValue { get { return !ValueBelongsToList; } }

        void BetterComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter raises Validated directly, so a value typed without leaving the control is
            // classified at once.
            if ('\r' == e.KeyChar)
                base.OnValidated(e);
        }

        void BetterComboBox_Validated(object sender, EventArgs e)
        {
            if (IsTextEqualToSelectedItem())
                valueBelongsToList = true;
            else
            {
                // When the assignment inside changes the selection, SelectedValueChanged runs this
                // handler again; that pass finds text and item equal and sets the flag.
                if (SelectItemFromText())
                    return;
                else
                {
                    valueBelongsToList = false;
                    // The handler is removed while SelectedValueChanged is raised, so listeners
                    // learn of the custom value without this control re-entering validation.
                    SelectedValueChanged -= new EventHandler(BetterComboBox_SelectedValueChanged);
                    base.OnSelectedValueChanged(EventArgs.Empty);
                    SelectedValueChanged += new EventHandler(BetterComboBox_SelectedValueChanged);
                }
            }
        }

        void BetterComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            OnValidated(e);
        }

        void BetterComboBox_TextChanged(object sender, EventArgs e)
        {
            SelectItemFromText();
        }

        bool SelectItemFromText()
        {
            string s = Text;
            foreach (object item in Items)
            {
                TypeConverter tc = TypeDescriptor.GetConverter(item.GetType());
                string def = tc.ConvertToString(item);
                // The comparison is exact and case-sensitive, the first matching item wins, and an
                // empty list returns false.
                if (def == s)
                {
                    SelectedItem = item;
                    return true;
                }
            }
            return false;
        }

        bool IsTextEqualToSelectedItem()
        {
            object item = SelectedItem;
            string s = Text;
            if (null != item)
            {
                TypeConverter tc = TypeDescriptor.GetConverter(item.GetType());
                string def = tc.ConvertToString(item);
                if (def == s)
                    return true;
            }
            return false;
        }
    }
}
