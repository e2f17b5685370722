// Stand-in for ComponentOne C1.Win.SuperTooltip (not served by any registry): C1SuperLabel, a label
// whose Text is a piece of HTML. The stand-in shows it as plain text (line breaks kept, tags dropped,
// a text that is bold throughout is shown bold); <a href> links can be clicked and raise LinkClicked.
using System.Collections.ObjectModel;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Win.SuperTooltip;

/// <summary>A label that shows HTML text; Text keeps the HTML as set.</summary>
public class C1SuperLabel : Label
{
    private static readonly Regex TagOderText = new Regex(@"<(/?)([a-zA-Z0-9]+)([^>]*)>|[^<]+|<", RegexOptions.Compiled);
    private static readonly Regex Href = new Regex(@"href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);

    private readonly LinkLabel _anzeige;
    private bool _fett;

    public C1SuperLabel()
    {
        _anzeige = new LinkLabel
        {
            Dock = DockStyle.Fill,
            AutoSize = false,
            UseMnemonic = false,
            LinkBehavior = LinkBehavior.HoverUnderline,
        };
        _anzeige.LinkClicked += (sender, e) => OnLinkClicked(new C1SuperLabelLinkClickedEventArgs(e.Link.LinkData as string));
        _anzeige.Click += (sender, e) => OnClick(e);
        _anzeige.DoubleClick += (sender, e) => OnDoubleClick(e);
        Controls.Add(_anzeige);
    }

    /// <summary>Raised when a link (&lt;a href&gt;) in the text is clicked.</summary>
    public event C1SuperLabelLinkClickedEventHandler LinkClicked;

    /// <summary>Images that the HTML names (img src='res://name'); the stand-in does not draw them.</summary>
    public Collection<ImageEntry> Images { get; } = new Collection<ImageEntry>();

    public new bool UseMnemonic
    {
        get => base.UseMnemonic;
        set
        {
            base.UseMnemonic = value;
            _anzeige.UseMnemonic = value;
        }
    }

    protected virtual void OnLinkClicked(C1SuperLabelLinkClickedEventArgs e)
    {
        LinkClicked?.Invoke(this, e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
        Anzeigen();
        base.OnTextChanged(e);
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        _anzeige.Font = _fett ? new Font(Font, FontStyle.Bold) : Font;
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        Size groesse = _anzeige.GetPreferredSize(proposedSize);
        return new Size(groesse.Width + Padding.Horizontal, groesse.Height + Padding.Vertical);
    }

    /// <summary>The text is drawn by the inner link label.</summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }

    /// <summary>Turns the HTML into plain text and link areas.</summary>
    private void Anzeigen()
    {
        var text = new StringBuilder();
        var links = new List<(int Start, int Laenge, string HRef)>();
        int linkStart = -1;
        string linkHRef = null;
        int fettTiefe = 0;
        bool allesFett = true;

        foreach (Match m in TagOderText.Matches(Text ?? string.Empty))
        {
            if (!m.Groups[2].Success)
            {
                string teil = WebUtility.HtmlDecode(Regex.Replace(m.Value, @"\s+", " "));
                if (text.Length == 0 || text[text.Length - 1] == '\n' || text[text.Length - 1] == ' ')
                {
                    teil = teil.TrimStart(' ');
                }

                if (fettTiefe == 0 && teil.Trim().Length > 0)
                {
                    allesFett = false;
                }

                text.Append(teil);
                continue;
            }

            bool ende = m.Groups[1].Value == "/";
            switch (m.Groups[2].Value.ToLowerInvariant())
            {
                case "br":
                    ZeilenEnde(text);
                    text.Append('\n');
                    break;
                case "p":
                case "div":
                case "ul":
                case "ol":
                    if (text.Length > 0 && text[text.Length - 1] != '\n')
                    {
                        ZeilenEnde(text);
                        text.Append('\n');
                    }

                    break;
                case "li":
                    if (!ende)
                    {
                        if (text.Length > 0 && text[text.Length - 1] != '\n')
                        {
                            ZeilenEnde(text);
                            text.Append('\n');
                        }

                        text.Append("• ");
                    }

                    break;
                case "b":
                case "strong":
                    fettTiefe = Math.Max(0, fettTiefe + (ende ? -1 : 1));
                    break;
                case "a":
                    if (!ende)
                    {
                        Match href = Href.Match(m.Groups[3].Value);
                        linkHRef = href.Success ? WebUtility.HtmlDecode(href.Groups[1].Success ? href.Groups[1].Value : href.Groups[2].Success ? href.Groups[2].Value : href.Groups[3].Value) : string.Empty;
                        linkStart = text.Length;
                    }
                    else if (linkStart >= 0)
                    {
                        if (text.Length > linkStart)
                        {
                            links.Add((linkStart, text.Length - linkStart, linkHRef));
                        }

                        linkStart = -1;
                    }

                    break;
            }
        }

        string anzeige = text.ToString().TrimEnd(' ', '\n');
        // A text that is only partly bold is shown with no bold at all, because bold here is a
        // font for the whole label and not per run; the real C1SuperLabel draws each b or strong
        // run in bold where it stands.
        _fett = allesFett && anzeige.Length > 0;
        _anzeige.Font = _fett ? new Font(Font, FontStyle.Bold) : Font;
        _anzeige.Text = anzeige;
        _anzeige.Links.Clear();
        foreach (var link in links)
        {
            if (link.Start < anzeige.Length)
            {
                _anzeige.Links.Add(link.Start, Math.Min(link.Laenge, anzeige.Length - link.Start), link.HRef);
            }
        }
    }

    private static void ZeilenEnde(StringBuilder text)
    {
        while (text.Length > 0 && text[text.Length - 1] == ' ')
        {
            text.Length--;
        }
    }
}

/// <summary>An image that the HTML of a <see cref="C1SuperLabel"/> can name.</summary>
public class ImageEntry
{
    public ImageEntry(string name, Image image)
    {
        Name = name;
        Image = image;
    }

    public string Name { get; set; }

    public Image Image { get; set; }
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
