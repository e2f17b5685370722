/*
 * Fills a WinForms ComboBox with the members of an enum type. Each member becomes a ComboBoxItem
 * with its name as Key and its description as Value, sorted by numeric value. Any excluded values
 * are removed before the list is bound as DataSource. The item whose key matches the requested key
 * is then selected, or the first item if no key matches.
 */
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Controls;

public class ComboBoxHelper
{
    public void PopulateComboBoxWithEnum<TEnum>(ComboBox comboBox, string? selectedKey = null, IEnumerable<TEnum>? excludeValues = null) where TEnum : Enum
    {
        var comboBoxItemList = GetComboBoxList(typeof(TEnum)).ToList();
        if (excludeValues != null)
        {
            // Exclusions are compared by member name, so an excluded value removes the item whose
            // Key is that same name.
            var excludeKeys = excludeValues.Select(e => e.ToString()).ToHashSet();
            comboBoxItemList = comboBoxItemList.Where(item => !excludeKeys.Contains(item.Key)).ToList();
        }

        // WinForms does not allow Items.Clear while a DataSource is bound, so the binding is
        // detached first.
        if (comboBox.DataSource != null)
        {
            comboBox.DataSource = null;
        }

        comboBox.Items.Clear();

        comboBox.DataSource = comboBoxItemList;
        comboBox.DisplayMember = nameof(ComboBoxItem.Value);
        comboBox.ValueMember = nameof(ComboBoxItem.Key);

        // A key that is blank or not found falls back to the first item. On an empty list,
        // FirstOrDefault yields null and no item is selected.
        if (!string.IsNullOrWhiteSpace(selectedKey))
        {
            var selectedItem = comboBoxItemList.FirstOrDefault(item => item.Key == selectedKey);
            comboBox.SelectedItem = selectedItem ?? comboBoxItemList.FirstOrDefault();
        }
        else if (comboBoxItemList.Count > 0)
        {
            comboBox.SelectedIndex = 0;
        }
    }

    private List<ComboBoxItem> GetComboBoxList(Type enumType)
    {
        // Sorting converts each value to int, so display order follows declared numbers, not
        // names. For example, {B = 1, A = 2} lists B before A.
        return Enum.GetValues(enumType)
                   .Cast<Enum>()
                   .OrderBy(Convert.ToInt32)
                   .Select(e => new ComboBoxItem
                   {
                       Key = e.ToString(),
                       Value = SolratiaFunctions.SolratiaFunctions.GetEnumDescription(e)
                   })
                   .ToList();
    }
}
