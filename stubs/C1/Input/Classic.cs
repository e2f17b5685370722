// Stand-in for ComponentOne C1.Win.C1Input (not served by any registry), the older API of the same
// controls that the ported forms use: C1Button with VisualStyle, C1PictureBox.
namespace C1.Win.C1Input;

/// <summary>The look of a C1Input control.</summary>
public enum VisualStyle
{
    System,
}

/// <summary>A push button (see <see cref="C1.Win.Input.C1Button"/>).</summary>
public class C1Button : C1.Win.Input.C1Button
{
    /// <summary>The look; System leaves the system button.</summary>
    public VisualStyle VisualStyle { get; set; }
}

/// <summary>Shows an image (see <see cref="C1.Win.Input.C1PictureBox"/>).</summary>
public class C1PictureBox : C1.Win.Input.C1PictureBox
{
}
