// Stand-in for ComponentOne C1.Win.C1SuperTooltip (not served by any registry), the older API of the
// same label that the ported forms use: C1SuperLabel with its LinkClicked event and ImageEntry.
namespace C1.Win.C1SuperTooltip;

/// <summary>A label that shows HTML text (see <see cref="C1.Win.SuperTooltip.C1SuperLabel"/>).</summary>
public class C1SuperLabel : C1.Win.SuperTooltip.C1SuperLabel
{
    /// <summary>Raised when a link (&lt;a href&gt;) in the text is clicked.</summary>
    public new event C1SuperLabelLinkClickedEventHandler LinkClicked;

    protected override void OnLinkClicked(C1.Win.SuperTooltip.C1SuperLabelLinkClickedEventArgs e)
    {
        base.OnLinkClicked(e);
        LinkClicked?.Invoke(this, new C1SuperLabelLinkClickedEventArgs(e.HRef));
    }
}

/// <summary>An image that the HTML of a <see cref="C1SuperLabel"/> can name.</summary>
public class ImageEntry : C1.Win.SuperTooltip.ImageEntry
{
    public ImageEntry(string name, Image image)
        : base(name, image)
    {
    }
}

/// <summary>Data of <see cref="C1SuperLabel.LinkClicked"/>.</summary>
public class C1SuperLabelLinkClickedEventArgs : EventArgs
{
    public C1SuperLabelLinkClickedEventArgs(string hRef)
    {
        HRef = hRef;
    }

    /// <summary>The href of the clicked link.</summary>
    public string HRef { get; }
}

public delegate void C1SuperLabelLinkClickedEventHandler(object sender, C1SuperLabelLinkClickedEventArgs e);
