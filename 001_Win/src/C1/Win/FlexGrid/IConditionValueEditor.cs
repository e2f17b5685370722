using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Defines the interface used by filter value editors.
	/// </summary>
	public interface IConditionValueEditor
	{
		/// <summary>
		/// Sets the condition value for the editor.
		/// </summary>
		/// <param name="value">The value to set.</param>
		void SetValue(object value);
		/// <summary>
		/// Gets the condition value of the editor.
		/// </summary>
		/// <returns>The condition value.</returns>
		object GetValue();
		/// <summary>
		/// Gets a value indicating whether the drop-down element is opened.
		/// </summary>
		bool IsDroppedDown { get; }
	}
}
