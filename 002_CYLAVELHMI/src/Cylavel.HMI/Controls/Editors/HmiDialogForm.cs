/*
 * Shows a full-screen modal dialog that hosts a set of input pads over a dimmed snapshot of the
 * primary screen: an alphanumeric keyboard, a numeric keypad, tag pickers, a list picker, a
 * date-time picker, a message box and a progress panel. Each public Show method first calls
 * hideAllInputPads, then shows and records the pad it needs, invalidates, and usually blocks in
 * ShowDialog. Dialog-ending pad events end the dialog by setting DialogResult, and each pad and
 * value handler first restarts the shell's access timeout. On Cancel the caller gets back the
 * starting value, and on OK the value read from the pad or InputValue. OnLoad builds the shaded
 * snapshot, OnPaintBackground blits it, and OnClosed frees its GDI objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;

using Font = System.Drawing.Font;

namespace Cylavel.HMI.Controls.Editors
{
  internal class HmiDialogForm : Form
  {
    /// <summary>
    /// Fills the shared bool list with the localized True label at index 0 and False at index 1;
    /// ShowEditDialog(bool) relies on that order when it maps b to an index.
    /// </summary>
    static HmiDialogForm()
    {
      stringBoolList.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("True"), true));
      stringBoolList.Add(StringPicker.CreateTuple(Localizer.GetRequiredString("False"), false));
    }

    #region Private Member Variables
    /// <summary>
    /// Static field initializers run before the static constructor body, so the list already exists
    /// when the two entries are added, and every instance shares it.
    /// </summary>
    private static List<StringPicker.Tuple> stringBoolList = new List<StringPicker.Tuple>();

    /// <summary>
    /// Raised only from progressModal_OnClose, after DialogResult has been set to OK.
    /// </summary>
    private EventHandler onCloseHmiDialog = null;

    private IInputControl activePad;

    private static class DEFAULT
    {
      /// <summary>
      /// Constant alpha given to the screenshot when it is blended over the shading colour; 64 of
      /// 255 keeps about a quarter of each pixel.
      /// </summary>
      public static readonly byte AlphaValue = 64;
      public static readonly Color ShadingColor = Color.Black;
    }

    /// <summary>
    /// Win32 raster operation that makes BitBlt copy source pixels to the destination unchanged.
    /// </summary>
    private const int SRCCOPY = 0x00CC0020;

    private byte alphaValue;
    private Color shadingColor;

    /// <summary>
    /// Bitmap holding the shaded snapshot, selected into colorDC while the form is open.
    /// </summary>
    private IntPtr colorBMP;
    /// <summary>
    /// Zero means no snapshot exists; OnLoad captures only when it is zero and OnClosed frees and
    /// resets it, so the same form can be shown again and recaptures.
    /// </summary>
    private IntPtr colorDC = IntPtr.Zero;
    /// <summary>
    /// The bitmap colorDC held on creation, restored before colorBMP is deleted.
    /// </summary>
    private IntPtr oldColorBMP;

    private int screenWidth;
    private int screenHeight;

    /// <summary>
    /// Used here only to restart the access timeout on user input.
    /// </summary>
    private IHmiShell _shell;
    #endregion

    #region Constructor
    public HmiDialogForm(IHmiShell shell) : this(shell, DEFAULT.AlphaValue, DEFAULT.ShadingColor, null) { }
    public HmiDialogForm(IHmiShell shell, EventHandler OnCloseCallback)
      : this(shell, DEFAULT.AlphaValue, DEFAULT.ShadingColor, OnCloseCallback) { }
    public HmiDialogForm(IHmiShell shell, byte alphaValue, Color shadingColor) : this(shell, alphaValue, shadingColor, null) { }
    /// <summary>
    /// Sets up a borderless form sized to the primary screen, so the snapshot blitted at 0,0 lines
    /// up with the real screen, and hides the pads so nothing shows until a Show method picks one.
    /// </summary>
    public HmiDialogForm(IHmiShell shell, byte alphaValue, Color shadingColor, EventHandler OnClose)
    {
      InitializeComponent();

      _shell = shell;

      onCloseHmiDialog = OnClose;

      FormBorderStyle = FormBorderStyle.None;
      ControlBox = false;
      StartPosition = FormStartPosition.Manual;

      screenWidth = Screen.PrimaryScreen.Bounds.Width;
      screenHeight = Screen.PrimaryScreen.Bounds.Height;

      Size = new Size(screenWidth, screenHeight);

      this.alphaValue = alphaValue;
      this.shadingColor = shadingColor;

      keyboardControl.HideInputPad();
      numericKeyPad.HideInputPad();
      tagPicker.HideInputPad();
      multiTagPicker.HideInputPad();
      messageBox.Hide();
      progressModal.Hide();
    }
    #endregion

    #region Public Member Functions
    /// <summary>
    /// Unlike the other Show methods this does not call ShowDialog and returns None at once; the
    /// form is not shown here, and progressModal_OnClose later sets OK and raises onCloseHmiDialog.
    /// </summary>
    public DialogResult ShowProgressWindow(TagString title, TagInt percent, TagBool cancel, TagBool cancelEnable)
    {
      hideAllInputPads();

      progressModal.ShowProgress(title, percent, cancel, cancelEnable);

      Invalidate();

      return DialogResult.None;
    }

    /// <summary>
    /// The result comes from messageBox_OnClose, which copies the button result into DialogResult
    /// and so ends ShowDialog.
    /// </summary>
    public DialogResult ShowMessageBox(string title, string message, MessageBoxButtons buttons, Color color)
    {
      hideAllInputPads();

      messageBox.ShowMessage(title, message, buttons, color);

      Invalidate();

      return ShowDialog();
    }
    public DialogResult ShowMessageBox(string title, string message, MessageBoxButtons buttons)
    {
      hideAllInputPads();

      messageBox.ShowMessage(title, message, buttons);

      Invalidate();

      return ShowDialog();
    }

    /// <summary>
    /// The keyboard edits inputValue, and inputValue_OnTextChanged mirrors each change into
    /// valueControl; Cancel returns the untouched str.
    /// </summary>
    public string ShowEditDialog(string str)
    {
      InputValue inputValue = new InputValue(str);
      inputValue.OnTextChanged += inputValue_OnTextChanged;
      showKeyboard(inputValue);

      if (ShowDialog() == DialogResult.Cancel)
      {
        return str;
      }
      return inputValue.Text;
    }

    /// <summary>
    /// A two-entry HmiValueList is offered as its own labels, e.g. {"Off","On"} with HmiValueStr
    /// "On" preselects index 1 and returns "On". Otherwise the bool picker is used and the result
    /// is bool.ToString, not the localized label.
    /// </summary>
    public string ShowEditDialog(TagBool tag)
    {
      if (tag.HmiValueList != null && tag.HmiValueList.Count == 2)
      {
        List<StringPicker.Tuple> valueList = new List<StringPicker.Tuple>();
        int index = 0;
        foreach (string s in tag.HmiValueList)
        {
          if (s == tag.HmiValueStr)
          {
            // valueList.Count before the Add is the position the matching entry will take; if the
            // label appears twice, the later one wins.
            index = valueList.Count;
          }
          valueList.Add(StringPicker.CreateTuple(s, s));
        }
        return ShowEditDialog(valueList, index).Label;
      }
      else
      {
        return ShowEditDialog(tag.Value).ToString();
      }
    }

    /// <summary>
    /// Dispatches on the TagType string. Bool and enum tags return straight from their pickers,
    /// string, double and int tags fall through to the shared ShowDialog below, and any other type
    /// returns its current HmiValueStr without showing anything.
    /// </summary>
    public string ShowEditDialog(ITag tag)
    {
      string value;
      InputValue inputValue;
      switch (tag.TagType)
      {
        case "TagBool": return ShowEditDialog((TagBool)tag);
        case "TagEnum":
          {
            TagEnum te = (TagEnum)tag;
            List<StringPicker.Tuple> valueList = new List<StringPicker.Tuple>();
            int index = 0;
            foreach (EnumItem ei in te.Enums)
            {
              // Skipped items are never added, so index counts only kept items and matches the
              // picker's positions; if the current value is skipped or absent, index stays 0.
              if (ei.Param == "INVALID")
                continue;
              if (ei == te.Value)
                index = valueList.Count;
              valueList.Add(StringPicker.CreateTuple(ei.Name, ei));
            }
            // Each tuple carries the EnumItem as its object, so the Name of the chosen item is
            // returned.
            return ((EnumItem)ShowEditDialog(valueList, index).Tag).Name;

          }
        case "TagString":
          {
            {
              value = tag.HmiValueStr;
              inputValue = new InputValue(value);
              inputValue.OnTextChanged += inputValue_OnTextChanged;
              showKeyboard(inputValue);
              break;
            }
          }
        case "TagDouble":
          {
            value = ((TagDouble)tag).EU.HmiValueStr;
            // Each text change is checked by ValidateNumericTag against this tag, and IsValid then
            // drives the keypad's AllowEnter in numericTagInputValue_OnTextChanged.
            inputValue = new InputValue(value, ValidateNumericTag, tag);
            inputValue.OnTextChanged += numericTagInputValue_OnTextChanged;
            showNumericTagEditor(inputValue, tag);
            break;
          }
        case "TagInt":
          {
            // Tags in the HEX group start from hex text, and ValidateNumericTag decodes it with
            // TagInt.FromHex, so editing stays in hex both ways.
            if (tag.Groups.Contains("HEX"))
            {
              value = TagInt.ToHex(((TagInt)tag).EU.Value);
            }
            else
            {
              value = ((TagInt)tag).EU.HmiValueStr;
            }
            inputValue = new InputValue(value, ValidateNumericTag, tag);
            inputValue.OnTextChanged += numericTagInputValue_OnTextChanged;
            showNumericTagEditor(inputValue, tag);
            break;
          }
        default:
          {
            return tag.HmiValueStr;
          }
      }
      // Only the string, double and int cases reach here, and each has set value and inputValue;
      // Cancel returns the starting text, which for a hex tag is the hex form.
      if (ShowDialog() == DialogResult.Cancel)
      {
        return value;
      }
      return inputValue.Text;
    }

    public double ShowEditDialog(double d)
    {
      // The validator ignores its tag argument and only checks that the text parses, and the
      // result is handed to numericKeyPad.AllowEnter; OK then parses the final text.
      InputValue inputValue = new InputValue(d.ToString(), (s, t) => { double v; return double.TryParse(s, out v); }, null);
      inputValue.OnTextChanged += inputValue_OnTextChanged;
      showNumericEditor(inputValue, true);

      if (ShowDialog() == DialogResult.Cancel)
      {
        return d;
      }
      return double.Parse(inputValue.Text);
    }
    public int ShowEditDialog(int i)
    {
      InputValue inputValue = new InputValue(i.ToString(), (s, t) => { int v; return int.TryParse(s, out v); }, null);
      inputValue.OnTextChanged += inputValue_OnTextChanged;
      showNumericEditor(inputValue, false);

      if (ShowDialog() == DialogResult.Cancel)
      {
        return i;
      }
      return int.Parse(inputValue.Text);
    }
    public bool ShowEditDialog(bool b)
    {
      // Matches the static list order: true selects index 0 and false index 1.
      int index = b ? 0 : 1;
      hideAllInputPads();
      objectPicker.ShowInputPad(stringBoolList, index);
      objectPicker.Show();
      activePad = objectPicker;
      Invalidate();

      if (ShowDialog() == DialogResult.Cancel) { return b; }
      return (bool)objectPicker.SelectedObject.Tag;
    }
    public StringPicker.Tuple ShowEditDialog(IList<StringPicker.Tuple> list, int selection)
    {
      // A selection past the end, e.g. 5 for a three-item list, becomes 0, and that same index is
      // what Cancel returns.
      if (list.Count <= selection) selection = 0;

      hideAllInputPads();
      objectPicker.ShowInputPad(list, selection);
      objectPicker.Show();
      activePad = objectPicker;
      Invalidate();

      if (ShowDialog() == DialogResult.Cancel) { return list[selection]; }
      return objectPicker.SelectedObject;
    }

    public DateTime ShowEditDialog(DateTime time, bool showDate, bool use24Hr)
    {
      hideAllInputPads();
      dateTimePicker.ShowInputPad(time, showDate, use24Hr);
      dateTimePicker.Show();
      activePad = dateTimePicker;
      Invalidate();

      if (ShowDialog() == DialogResult.Cancel) { return time; }
      return dateTimePicker.SelectedDateTime;
    }

    public ITag ShowTagPicker(IList<ITag> tags, ITag selectedTag)
    {
      hideAllInputPads();
      tagPicker.ShowInputPad(tags, selectedTag);
      activePad = tagPicker;
      Invalidate();

      // Cancel gives back the tag passed in, so a caller can compare references to detect no
      // change.
      if (ShowDialog() == DialogResult.Cancel) { return selectedTag; }

      return tagPicker.SelectedTag;
    }

    /// <summary>
    /// ShowDialog's result is discarded, so the caller cannot tell OK from Cancel through a return
    /// value.
    /// </summary>
    public void ShowMultiTagsPicker(IList<ITag> tags, List<ITag> selected)
    {
      hideAllInputPads();
      multiTagPicker.ShowInputPad(tags, selected);
      activePad = multiTagPicker;
      Invalidate();

      ShowDialog();
    }
    #endregion

    #region Member Event Handlers
    /// <summary>
    /// Capturing before the form appears means the snapshot shows what lies beneath it. The finally
    /// makes sure base loading still runs if the capture throws.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      try
      {
        if (colorDC == IntPtr.Zero)
        {
          captureScreen();
        }
      }
      finally
      {
        base.OnLoad(e);
      }
    }

    /// <summary>
    /// The original bitmap must be selected back before colorBMP is deleted, because GDI does not
    /// delete a bitmap still selected into a DC.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
      try
      {
        if (colorDC != IntPtr.Zero)
        {
          NativeMethods.SelectObject(colorDC, oldColorBMP);
          NativeMethods.DeleteObject(colorBMP);
          NativeMethods.DeleteDC(colorDC);
          colorDC = IntPtr.Zero;
        }
      }
      finally
      {
        base.OnClosed(e);
      }
    }

    /// <summary>
    /// Base is never called, so BackColor is not painted; with alphaValue 0 the background is left
    /// unpainted.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      if (alphaValue > 0)
      {
        paintShadedScreenBackground();
      }
    }

    /// <summary>
    /// A pen two pixels wide inset two pixels keeps the whole outline inside panelValue.
    /// </summary>
    private void pnlForm_Paint(object sender, PaintEventArgs e)
    {
      using (Pen outlinePen = new Pen(Color.DimGray, 2))
      {
        e.Graphics.DrawRectangle(outlinePen, 2, 2, panelValue.Width - 4, panelValue.Height - 4);
      }
    }

    /// <summary>
    /// The finally keeps the display and Enter state in step with the text even if restarting the
    /// timeout throws; the exception still propagates afterward.
    /// </summary>
    private void inputValue_OnTextChanged(object sender, EventArgs e)
    {
      try { _shell.Access.RestartTimeout(); }
      finally
      {
        IInputValue iv = (IInputValue)sender;
        valueControl.Value = iv.Text;
        numericKeyPad.AllowEnter(iv.IsValid);
      }
    }

    /// <summary>
    /// Same as inputValue_OnTextChanged but writes to numericValueControl, the display used by
    /// showNumericTagEditor.
    /// </summary>
    private void numericTagInputValue_OnTextChanged(object sender, EventArgs e)
    {
      try { _shell.Access.RestartTimeout(); }
      finally
      {
        IInputValue iv = (IInputValue)sender;
        numericValueControl.Value = iv.Text;
        numericKeyPad.AllowEnter(iv.IsValid);
      }
    }

    /// <summary>
    /// Setting DialogResult on a modal form closes it, and ShowDialog returns this value.
    /// </summary>
    private void inputPad_OnCancel(object sender, EventArgs e)
    {
      try { _shell.Access.RestartTimeout(); }
      finally
      {
        DialogResult = DialogResult.Cancel;
      }
    }
    private void inputPad_OnClose(object sender, EventArgs e)
    {
      try { _shell.Access.RestartTimeout(); }
      finally
      {
        DialogResult = DialogResult.OK;
      }
    }
    private void messageBox_OnClose(object sender, MessageBox.OnCloseEventArgs e)
    {
      try { _shell.Access.RestartTimeout(); }
      finally
      {
        DialogResult = e.Result;
      }
    }
    private void progressModal_OnClose(object sender, EventArgs e)
    {
      try { _shell.Access.RestartTimeout(); }
      finally
      {
        DialogResult = DialogResult.OK;
        EventsHelper.FireEvent(onCloseHmiDialog, this, EventArgs.Empty);
      }
    }
    #endregion

    #region Private Member Functions
    /// <summary>
    /// Hides every pad and the value panel, so each Show method starts from a blank dialog whatever
    /// was shown before.
    /// </summary>
    private void hideAllInputPads()
    {
      keyboardControl.HideInputPad();
      numericKeyPad.HideInputPad();
      tagPicker.HideInputPad();
      multiTagPicker.HideInputPad();
      messageBox.Hide();
      objectPicker.Hide();
      dateTimePicker.Hide();
      progressModal.Hide();
      panelValue.Hide();
    }

    /// <summary>
    /// valueControl and numericValueControl share the same spot in pnlItemCtl, so exactly one of
    /// them is made visible.
    /// </summary>
    private void showKeyboard(IInputValue input)
    {
      hideAllInputPads();
      keyboardControl.ShowInputPad(input);
      valueControl.Show();
      numericValueControl.Hide();
      panelValue.Show();
      valueControl.ShowEditControl(input.Text);
      activePad = keyboardControl;
      Invalidate();
    }

    private void showNumericEditor(IInputValue input, bool isFloat)
    {
      hideAllInputPads();
      numericKeyPad.ShowInputPad(input, isFloat);
      valueControl.Show();
      numericValueControl.Hide();
      panelValue.Show();
      valueControl.ShowEditControl(input.Text);
      activePad = numericKeyPad;
      Invalidate();
    }

    /// <summary>
    /// Double and decimal int tags pass EU.Min &lt; 0 as the last argument, e.g. range -10..50
    /// gives true and 0..100 false. Hex int tags use a separate keypad mode, with limits shown as
    /// hex of EuMin and EuMax.
    /// </summary>
    private void showNumericTagEditor(IInputValue input, ITag tag)
    {
      hideAllInputPads();
      valueControl.Hide();
      numericValueControl.Show();
      panelValue.Show();

      if (tag is TagDouble)
      {
        TagDouble t = tag as TagDouble;
        numericKeyPad.ShowInputPadSigned(input, true, t.EU.Min < 0.0);
        numericValueControl.ShowEditControl(input.Text, t.EU.HmiUnitsStr, t.EU.HmiMinStr, t.EU.HmiMaxStr);
      }
      else
      {
        TagInt t = tag as TagInt;
        bool isHex = t.Groups.Contains("HEX");
        if (isHex)
        {
          numericKeyPad.ShowInputPad(input, false, true);
          numericValueControl.ShowEditControl(input.Text, t.EU.HmiUnitsStr, TagInt.ToHex(t.EuMin), TagInt.ToHex(t.EuMax));
        }
        else
        {
          numericKeyPad.ShowInputPadSigned(input, true, t.EU.Min < 0);
          numericValueControl.ShowEditControl(input.Text, t.EU.HmiUnitsStr, t.EU.HmiMinStr, t.EU.HmiMaxStr);
        }
      }
      activePad = numericKeyPad;
      Invalidate();
    }

    /// <summary>
    /// Bounds are inclusive and any parse failure returns false through the catch. For a double tag
    /// with EU range 0..100, "100" passes, "100.5" fails and "abc" fails; hex text is decoded first
    /// and compared as an int.
    /// </summary>
    private bool ValidateNumericTag(string value, ITag tag)
    {
      try
      {
        if (tag is TagDouble)
        {
          double d = double.Parse(value);
          return d >= ((TagDouble)tag).EU.Min && d <= ((TagDouble)tag).EU.Max;
        }
        else
        {
          int i;
          if (tag.Groups.Contains("HEX"))
          {
            i = TagInt.FromHex(value);
          }
          else
          {
            i = int.Parse(value);
          }
          return i >= ((TagInt)tag).EU.Min && i <= ((TagInt)tag).EU.Max;
        }
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Copies the screen into a temporary memory bitmap, fills a second bitmap with the shading
    /// colour, and alpha-blends the screenshot onto it. Only the second DC and bitmap are kept for
    /// painting; the screen DC and temporary objects are freed at the end.
    /// </summary>
    private void captureScreen()
    {
      IntPtr windowDC = NativeMethods.GetDC(IntPtr.Zero);

      IntPtr memoryDC = NativeMethods.CreateCompatibleDC(windowDC);

      IntPtr windowBMP = NativeMethods.CreateCompatibleBitmap(windowDC, screenWidth, screenHeight);

      IntPtr oldWindowBMP = NativeMethods.SelectObject(memoryDC, windowBMP);

      NativeMethods.BitBlt(memoryDC, 0, 0, screenWidth, screenHeight, windowDC, 0, 0, SRCCOPY);

      colorDC = NativeMethods.CreateCompatibleDC(windowDC);

      colorBMP = NativeMethods.CreateCompatibleBitmap(windowDC, screenWidth, screenHeight);

      oldColorBMP = NativeMethods.SelectObject(colorDC, colorBMP);

      IntPtr brush = NativeMethods.CreateSolidBrush(NativeMethods.COLORREF(shadingColor));

      IntPtr region = NativeMethods.CreateRectRgn(0, 0, screenWidth, screenHeight);
      NativeMethods.FillRgn(colorDC, region, brush);
      // Region and brush are needed only for this one fill, so they are deleted straight away.
      NativeMethods.DeleteObject(region);

      NativeMethods.DeleteObject(brush);

      // BlendOp 0 is source-over and AlphaFormat 0 ignores per-pixel alpha, so each channel
      // becomes src*alpha/255 + dst*(255-alpha)/255; a white pixel at alpha 64 over black ends as
      // 64.
      NativeMethods.BlendFunction blendFunction = new NativeMethods.BlendFunction();
      blendFunction.BlendOp = 0;
      blendFunction.BlendFlags = 0;
      blendFunction.SourceConstantAlpha = alphaValue;
      blendFunction.AlphaFormat = 0;


      NativeMethods.AlphaBlend(colorDC, 0, 0, screenWidth, screenHeight, memoryDC, 0, 0, screenWidth, screenHeight, blendFunction);

      NativeMethods.ReleaseDC(IntPtr.Zero, windowDC);

      // The temporary bitmap is selected out before deletion for the same reason as in OnClosed.
      NativeMethods.SelectObject(memoryDC, oldWindowBMP);

      NativeMethods.DeleteObject(windowBMP);

      NativeMethods.DeleteDC(memoryDC);
    }

    /// <summary>
    /// Draws through the window's own DC instead of the PaintEventArgs graphics; before OnLoad has
    /// captured, colorDC is zero and nothing is drawn.
    /// </summary>
    private void paintShadedScreenBackground()
    {
      IntPtr paintDC = NativeMethods.GetDC(Handle);

      if (colorDC != IntPtr.Zero)
      {
        NativeMethods.BitBlt(paintDC, 0, 0, screenWidth, screenHeight, colorDC, 0, 0, SRCCOPY);
      }

      NativeMethods.ReleaseDC(Handle, paintDC);
    }

    /// <summary>
    /// Releases only the designer container; the GDI snapshot is freed in OnClosed, not here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelValue = new System.Windows.Forms.Panel();
      this.pnlItemCtl = new System.Windows.Forms.Panel();
      this.valueControl = new ValueControl();
      this.numericValueControl = new NumericValueControl();
      this.progressModal = new ProgressModal();
      this.objectPicker = new StringPicker();
      this.messageBox = new MessageBox();
      this.numericKeyPad = new NumericKeyPad();
      this.keyboardControl = new AlphaNumericKeyboard();
      this.tagPicker = new TagPicker();
      this.dateTimePicker = new DateTimePicker();
      this.multiTagPicker = new MultiTagPicker();
      this.panelValue.SuspendLayout();
      this.pnlItemCtl.SuspendLayout();
      this.SuspendLayout();
      //
      // panelValue
      //
      this.panelValue.BackColor = System.Drawing.Color.Silver;
      this.panelValue.Controls.Add(this.pnlItemCtl);
      this.panelValue.Location = new System.Drawing.Point(85, 59);
      this.panelValue.Name = "panelValue";
      this.panelValue.Size = new System.Drawing.Size(634, 96);
      this.panelValue.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlForm_Paint);
      //
      // pnlItemCtl
      //
      this.pnlItemCtl.BackColor = System.Drawing.Color.Silver;
      this.pnlItemCtl.Controls.Add(this.valueControl);
      this.pnlItemCtl.Controls.Add(this.numericValueControl);
      this.pnlItemCtl.Location = new System.Drawing.Point(30, 5);
      this.pnlItemCtl.Name = "pnlItemCtl";
      this.pnlItemCtl.Size = new System.Drawing.Size(575, 86);
      //
      // valueControl
      //
      this.valueControl.BackColor = System.Drawing.Color.Silver;
      this.valueControl.Enabled = false;
      this.valueControl.ForeColor = System.Drawing.Color.Black;
      this.valueControl.Location = new System.Drawing.Point(0, 0);
      this.valueControl.Name = "valueControl";
      this.valueControl.Size = new System.Drawing.Size(575, 86);
      this.valueControl.TabIndex = 0;
      this.valueControl.Value = "00.000";
      this.valueControl.Visible = false;
      //
      // numericValueControl
      //
      this.numericValueControl.BackColor = System.Drawing.Color.Silver;
      this.numericValueControl.Enabled = false;
      this.numericValueControl.ForeColor = System.Drawing.Color.Black;
      this.numericValueControl.Location = new System.Drawing.Point(0, 0);
      this.numericValueControl.Name = "numericValueControl";
      this.numericValueControl.Size = new System.Drawing.Size(575, 86);
      this.numericValueControl.TabIndex = 2;
      this.numericValueControl.Value = "00.000";
      this.numericValueControl.Visible = false;
      //
      // progressModal
      //
      this.progressModal.Location = new System.Drawing.Point(136, 125);
      this.progressModal.Name = "progressModal";
      this.progressModal.Size = new System.Drawing.Size(528, 231);
      this.progressModal.TabIndex = 16;
      this.progressModal.OnClose += new System.EventHandler(this.progressModal_OnClose);
      //
      // objectPicker
      //
      this.objectPicker.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.objectPicker.Location = new System.Drawing.Point(203, 59);
      this.objectPicker.Name = "objectPicker";
      this.objectPicker.Size = new System.Drawing.Size(394, 363);
      this.objectPicker.TabIndex = 13;
      this.objectPicker.OnClose += new System.EventHandler(this.inputPad_OnClose);
      this.objectPicker.OnCancel += new System.EventHandler(this.inputPad_OnCancel);
      //
      // messageBox
      //
      this.messageBox.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.messageBox.Location = new System.Drawing.Point(136, 84);
      this.messageBox.Name = "messageBox";
      this.messageBox.Size = new System.Drawing.Size(528, 313);
      this.messageBox.TabIndex = 10;
      this.messageBox.OnClose += new System.EventHandler<MessageBox.OnCloseEventArgs>(this.messageBox_OnClose);
      //
      // numericKeyPad
      //
      this.numericKeyPad.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.numericKeyPad.Enabled = false;
      this.numericKeyPad.ForeColor = System.Drawing.Color.Silver;
      this.numericKeyPad.Location = new System.Drawing.Point(205, 176);
      this.numericKeyPad.Name = "numericKeyPad";
      this.numericKeyPad.Size = new System.Drawing.Size(391, 214);
      this.numericKeyPad.TabIndex = 7;
      this.numericKeyPad.Visible = false;
      this.numericKeyPad.OnClose += new System.EventHandler(this.inputPad_OnClose);
      this.numericKeyPad.OnCancel += new System.EventHandler(this.inputPad_OnCancel);
      //
      // keyboardControl
      //
      this.keyboardControl.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.keyboardControl.Enabled = false;
      this.keyboardControl.ForeColor = System.Drawing.Color.Silver;
      this.keyboardControl.Location = new System.Drawing.Point(28, 176);
      this.keyboardControl.Name = "keyboardControl";
      this.keyboardControl.Size = new System.Drawing.Size(745, 245);
      this.keyboardControl.TabIndex = 0;
      this.keyboardControl.Visible = false;
      this.keyboardControl.OnClose += new System.EventHandler(this.inputPad_OnClose);
      this.keyboardControl.OnCancel += new System.EventHandler(this.inputPad_OnCancel);
      //
      // tagPicker
      //
      this.tagPicker.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.tagPicker.Location = new System.Drawing.Point(100, 40);
      this.tagPicker.Name = "tagPicker";
      this.tagPicker.Size = new System.Drawing.Size(601, 400);
      this.tagPicker.TabIndex = 9;
      this.tagPicker.OnClose += new System.EventHandler(this.inputPad_OnClose);
      this.tagPicker.OnCancel += new System.EventHandler(this.inputPad_OnCancel);
      //
      // dateTimePicker
      //
      this.dateTimePicker.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.dateTimePicker.Location = new System.Drawing.Point(100, 40);
      this.dateTimePicker.Name = "dateTimePicker";
      this.dateTimePicker.Size = new System.Drawing.Size(600, 400);
      this.dateTimePicker.TabIndex = 12;
      this.dateTimePicker.OnClose += new System.EventHandler(this.inputPad_OnClose);
      this.dateTimePicker.OnCancel += new System.EventHandler(this.inputPad_OnCancel);
      //
      // multiTagPicker
      //
      this.multiTagPicker.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
      this.multiTagPicker.Location = new System.Drawing.Point(110, 18);
      this.multiTagPicker.Name = "multiTagPicker";
      this.multiTagPicker.Size = new System.Drawing.Size(580, 433);
      this.multiTagPicker.TabIndex = 15;
      this.multiTagPicker.OnClose += new System.EventHandler(this.inputPad_OnClose);
      this.multiTagPicker.OnCancel += new System.EventHandler(this.inputPad_OnCancel);
      //
      // HmiDialogForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
      this.ClientSize = new System.Drawing.Size(800, 480);
      this.Controls.Add(this.progressModal);
      this.Controls.Add(this.objectPicker);
      this.Controls.Add(this.messageBox);
      this.Controls.Add(this.numericKeyPad);
      this.Controls.Add(this.panelValue);
      this.Controls.Add(this.keyboardControl);
      this.Controls.Add(this.tagPicker);
      this.Controls.Add(this.dateTimePicker);
      this.Controls.Add(this.multiTagPicker);
      this.KeyPreview = true;
      this.Name = "HmiDialogForm";
      this.Text = "ScheduleEditor";
      this.panelValue.ResumeLayout(false);
      this.pnlItemCtl.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Holds pnlItemCtl, where valueControl and numericValueControl overlap; hideAllInputPads hides
    /// it and the three show methods for text and numbers show it again.
    /// </summary>
    private System.Windows.Forms.Panel panelValue;
    private System.Windows.Forms.Panel pnlItemCtl;
    private AlphaNumericKeyboard keyboardControl;
    private ValueControl valueControl;
    private NumericKeyPad numericKeyPad;
    private TagPicker tagPicker;
    private MessageBox messageBox;
    private DateTimePicker dateTimePicker;
    /// <summary>
    /// One list picker serves bool values, two-label TagBool tags, enum tags and arbitrary tuple
    /// lists.
    /// </summary>
    private StringPicker objectPicker;
    private MultiTagPicker multiTagPicker;
    private ProgressModal progressModal;
    private NumericValueControl numericValueControl;
    #endregion
  }
}
