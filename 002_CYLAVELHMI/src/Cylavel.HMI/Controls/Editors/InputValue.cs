/*
 * Holds the entry text of an input pad and reports each change through OnTextChanged. Validity is
 * computed on demand by passing the current text and the optional tag to the optional validator.
 */
using System;
using Cylavel.Common;

namespace Cylavel.HMI.Controls.Editors
{
  /// <summary>
  /// The text being edited by an input pad, with an optional check of its value.
  /// </summary>
  internal class InputValue : IInputValue
  {
    private string text;
    private Func<string, ITag, bool> validator;
    private ITag tag;

    public InputValue(string text) : this(text, null, null) { }
    public InputValue(string text, Func<string, ITag, bool> validator, ITag tag)
    {
      this.text = text;
      this.validator = validator;
      this.tag = tag;
    }

    public event EventHandler OnTextChanged;

    public bool ValidateValue(string value)
    {
      // With no validator, every value counts as valid, including an empty string.
      return validator == null || validator(value, tag);
    }

    public string Text
    {
      get { return text; }
      set
      {
        text = value;
        EventsHelper.FireEvent(OnTextChanged, this, EventArgs.Empty);
      }
    }

    public bool IsValid
    {
      get { return ValidateValue(text); }
    }
  }
}
