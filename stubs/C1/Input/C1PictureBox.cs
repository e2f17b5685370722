// Stand-in for ComponentOne C1.Win.Input (not served by any registry): C1PictureBox, a WinForms
// PictureBox (Image, SizeMode and ISupportInitialize come from the base).
namespace C1.Win.Input;

/// <summary>Shows an image.</summary>
public class C1PictureBox : PictureBox
{
}
