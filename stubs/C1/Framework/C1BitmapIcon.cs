// Stand-in for ComponentOne C1.Framework (not served by any registry): C1BitmapIcon, the bitmap icon
// that the designers hand to C1Button.Icon and the ribbon items' IconSet.
namespace C1.Framework;

/// <summary>An icon made from a bitmap, drawn in the given size.</summary>
public class C1BitmapIcon
{
    public C1BitmapIcon(string name, Size size, Color color, Image image)
    {
        Name = name;
        Size = size;
        Color = color;
        Image = image;
    }

    public string Name { get; set; }

    public Size Size { get; set; }

    public Color Color { get; set; }

    public Image Image { get; set; }

    /// <summary>The image in the icon's size (the bitmap itself when the size matches or is empty).</summary>
    internal Image GetImage()
    {
        if (Image == null || Size.IsEmpty || Image.Size == Size)
        {
            return Image;
        }

        return new Bitmap(Image, Size);
    }
}

/// <summary>The icons of a ribbon item; the first one is shown.</summary>
public class C1IconSet : System.Collections.ObjectModel.Collection<C1BitmapIcon>
{
    internal event EventHandler Changed;

    protected override void InsertItem(int index, C1BitmapIcon item)
    {
        base.InsertItem(index, item);
        Changed?.Invoke(this, EventArgs.Empty);
    }
}
