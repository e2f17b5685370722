/*
 * A key/value pair for ComboBox binding. ToString returns Value, so controls without a
 * DisplayMember show the display text.
 */
namespace SOLRATIA.dakota.DakotaGui.Controls
{
    public class ComboBoxItem
    {
        public string Key { get; set; } = string.Empty;

        public string Value { get; set; } = string.Empty;

        public override string? ToString()
        {
            return Value;
        }
    }
}
