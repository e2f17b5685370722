// Stand-in for ComponentOne C1.Win.C1Win7Pack (not served by any registry): C1TaskDialog, a message
// dialog with a main instruction, content text and custom buttons (with notes). The stand-in shows
// it as a plain WinForms dialog and tells which custom button was clicked.
using System.Collections.ObjectModel;

namespace C1.Win.C1Win7Pack;

/// <summary>The icon beside the main instruction.</summary>
public enum TaskDialogCommonIcon
{
    None,
    Warning,
    Error,
    Information,
    ShieldWarningYellowBar,
}

/// <summary>Standard buttons of a task dialog.</summary>
[Flags]
public enum TaskDialogCommonButtons
{
    None = 0,
    OK = 1,
}

/// <summary>Where the dialog opens.</summary>
public enum TaskDialogStartPosition
{
    CenterScreen,
    CenterParent,
}

/// <summary>A button of a task dialog; Note is shown below the text.</summary>
public class C1CustomButton
{
    public int ID { get; set; }

    public string Text { get; set; }

    public string Note { get; set; }
}

/// <summary>A task dialog; after Show, ClickedCustomButton is the custom button that closed it (or null).</summary>
public class C1TaskDialog
{
    private C1CustomButton _defaultButton;

    /// <summary>The stand-in's dialog is a WinForms form, so it is always available.</summary>
    public static bool IsPlatformSupported => true;

    public C1CustomButton ClickedCustomButton { get; private set; }

    public TaskDialogCommonButtons CommonButtons { get; set; }

    public string Content { get; set; }

    public Collection<C1CustomButton> CustomButtons { get; } = new Collection<C1CustomButton>();

    public TaskDialogCommonIcon MainCommonIcon { get; set; }

    public string MainInstruction { get; set; }

    public TaskDialogStartPosition StartPosition { get; set; }

    public string WindowTitle { get; set; }

    /// <summary>The button that has the focus when the dialog opens.</summary>
    public void SetDefaultButton(C1CustomButton button)
    {
        _defaultButton = button;
    }

    /// <summary>Shows the dialog modal to the owner; returns the clicked button's ID (custom) or DialogResult (common).</summary>
    public int Show(IWin32Window owner)
    {
        ClickedCustomButton = null;
        using Form form = Aufbauen(owner != null);
        DialogResult ergebnis = form.ShowDialog(owner);
        return ClickedCustomButton?.ID ?? (int)ergebnis;
    }

    /// <summary>Shows the dialog; with true the active window is its owner.</summary>
    public int Show(bool activeWindowAsOwner)
    {
        return Show(activeWindowAsOwner ? Form.ActiveForm : null);
    }

    private Form Aufbauen(bool mitOwner)
    {
        var form = new Form
        {
            Text = WindowTitle ?? string.Empty,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            MinimizeBox = false,
            MaximizeBox = false,
            ShowInTaskbar = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            StartPosition = StartPosition == TaskDialogStartPosition.CenterParent && mitOwner ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
            Padding = new Padding(10),
        };

        var tabelle = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
        tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        tabelle.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

        Icon icon = MainCommonIcon switch
        {
            TaskDialogCommonIcon.Warning or TaskDialogCommonIcon.ShieldWarningYellowBar => SystemIcons.Warning,
            TaskDialogCommonIcon.Error => SystemIcons.Error,
            TaskDialogCommonIcon.Information => SystemIcons.Information,
            _ => null,
        };
        if (icon != null)
        {
            var bild = new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(0, 0, 10, 0) };
            tabelle.Controls.Add(bild, 0, 0);
            tabelle.SetRowSpan(bild, 2);
        }

        int zeile = 0;
        if (!string.IsNullOrEmpty(MainInstruction))
        {
            tabelle.Controls.Add(new Label
            {
                Text = MainInstruction,
                AutoSize = true,
                MaximumSize = new Size(420, 0),
                Font = new Font(form.Font.FontFamily, form.Font.Size + 2, FontStyle.Bold),
                ForeColor = Color.Navy,
                UseMnemonic = false,
                Margin = new Padding(0, 0, 0, 8),
            }, 1, zeile++);
        }

        if (!string.IsNullOrEmpty(Content))
        {
            tabelle.Controls.Add(new Label { Text = Content, AutoSize = true, MaximumSize = new Size(420, 0), UseMnemonic = false, Margin = new Padding(0, 0, 0, 8) }, 1, zeile++);
        }

        // Custom buttons stand one below the other (with their note); common buttons at the bottom right.
        Button fokus = null;
        foreach (C1CustomButton custom in CustomButtons)
        {
            string text = string.IsNullOrEmpty(custom.Note) ? custom.Text : custom.Text + Environment.NewLine + custom.Note;
            var button = new Button
            {
                Text = text,
                AutoSize = true,
                MinimumSize = new Size(200, 0),
                TextAlign = ContentAlignment.MiddleLeft,
                Dock = DockStyle.Fill,
            };
            C1CustomButton geklickt = custom;
            button.Click += (sender, e) =>
            {
                ClickedCustomButton = geklickt;
                form.DialogResult = DialogResult.OK;
            };
            tabelle.Controls.Add(button, 1, zeile++);
            if (custom == _defaultButton || fokus == null)
            {
                fokus = button;
            }
        }

        if ((CommonButtons & TaskDialogCommonButtons.OK) != 0 || CustomButtons.Count == 0)
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right, Margin = new Padding(0, 8, 0, 0) };
            tabelle.Controls.Add(ok, 1, zeile++);
            form.AcceptButton = ok;
            fokus ??= ok;
        }

        form.Controls.Add(tabelle);
        if (fokus != null)
        {
            form.AcceptButton ??= fokus;
            form.Shown += (sender, e) => fokus.Focus();
        }

        return form;
    }
}
