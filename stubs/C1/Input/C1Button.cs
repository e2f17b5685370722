// Stand-in for ComponentOne C1.Win.Input (not served by any registry): C1Button, a WinForms Button
// whose Icon (a C1BitmapIcon) is shown as its image.
using System.ComponentModel;
using C1.Framework;

namespace C1.Win.Input;

/// <summary>A push button; Click, DialogResult, Image and TextImageRelation come from <see cref="Button"/>.</summary>
public class C1Button : Button, ISupportInitialize
{
    private C1BitmapIcon _icon;

    /// <summary>The icon shown on the button (as its image).</summary>
    public C1BitmapIcon Icon
    {
        get => _icon;
        set
        {
            _icon = value;
            Image = value?.GetImage();
        }
    }

    public void BeginInit()
    {
    }

    public void EndInit()
    {
    }
}
