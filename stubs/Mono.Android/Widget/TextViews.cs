// Stand-in for Mono.Android's text widgets (Android.Widget): TextView, Button, EditText with text-change
// events, and the checkable ones (CompoundButton, Switch, CheckBox, ToggleButton, RadioButton, RadioGroup).
using System;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public partial class TextView
	{
		string _text = "";
		string _hint;

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public event EventHandler<global::Android.Text.TextChangedEventArgs> TextChanged;

		public virtual string Text
		{
			get { return _text; }
			set
			{
				CheckThread();
				_text = value ?? "";
				TextChanged?.Invoke(this, new global::Android.Text.TextChangedEventArgs(_text));
			}
		}

		public string Hint { get { return _hint; } set { CheckThread(); _hint = value; } }
		string _error;
		public void SetError(string error, global::Android.Graphics.Drawables.Drawable icon) { CheckThread(); _error = error; }

		public global::Android.Graphics.Typeface Typeface { get; set; }
		public global::Android.Graphics.PaintFlags PaintFlags { get; set; }
		/// <summary>
		/// Text size, and the single-line mode and compound drawables below, are not kept by this
		/// stub, unlike Android, where they change how the text is laid out and drawn.
		/// </summary>
		public void SetTextSize(ComplexUnitType unit, float size) { }
		string _color; // the text colour the app set, shown in the dump
		public void SetTextColor(global::Android.Graphics.Color color) { CheckThread(); _color = color.ToString(); }
		public void SetAllCaps(bool allCaps) { AllCaps = allCaps; }
		internal bool AllCaps;
		public void SetSingleLine(bool singleLine) { }
		public void SetCompoundDrawables(global::Android.Graphics.Drawables.Drawable left, global::Android.Graphics.Drawables.Drawable top, global::Android.Graphics.Drawables.Drawable right, global::Android.Graphics.Drawables.Drawable bottom) { CheckThread(); }
		public void SetCompoundDrawablesWithIntrinsicBounds(global::Android.Graphics.Drawables.Drawable left, global::Android.Graphics.Drawables.Drawable top, global::Android.Graphics.Drawables.Drawable right, global::Android.Graphics.Drawables.Drawable bottom) { CheckThread(); }

		internal override string DumpText()
		{
			string t = AllCaps ? _text.ToUpperInvariant() : _text;
			if (t.Length == 0 && _hint != null) return null;
			return t.Length > 0 || this is EditText ? t : null;
		}

		internal override string DumpState()
		{
			var s = new StringBuilder(base.DumpState());
			if (_text.Length == 0 && _hint != null) s.Append(" hint=\"").Append(_hint).Append('"');
			if (_error != null) s.Append(" error=\"").Append(_error).Append('"');
			if (_color != null) s.Append(" color=").Append(_color);
			return s.ToString();
		}
	}

	public partial class Button
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Clickable = true; }
	}

	public partial class EditText
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public EditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public abstract partial class CompoundButton
	{
		bool _checked;

		public CompoundButton(Context context) : base(context) { }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public CompoundButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; private set; }
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public virtual bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked == value) return;
				CheckThread();
				_checked = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
				(Parent as RadioGroup)?.ChildChecked(this, value);
			}
		}

		public virtual void Toggle() { Checked = !_checked; }

		public override bool PerformClick()
		{
			global::Android.OS.Looper.CheckMainThread();
			if (!Enabled) return false;
			Toggle();
			base.PerformClick();
			return true;
		}

		internal override string DumpState() { return base.DumpState() + (_checked ? " [checked]" : " [unchecked]"); }
	}

	public partial class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Switch(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public partial class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public CheckBox(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public partial class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context) : base(context) { }
		public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ToggleButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public string TextOn { get; set; }
		public string TextOff { get; set; }

		public override string Text
		{
			get { return Checked ? (TextOn ?? base.Text) : (TextOff ?? base.Text); }
			set { base.Text = value; }
		}

		internal override string DumpText() { return Text; }
	}

	public partial class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RadioButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		// A radio button is checked by a click; it is unchecked only by another one of its group.
		public override void Toggle()
		{
			if (!Checked) Checked = true;
		}
	}

	public partial class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { }
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int CheckedRadioButtonId { get; private set; } = -1;

		public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
		{
			base.AddView(child, index, @params);
			if (child is RadioButton r && r.Checked) ChildChecked(r, true);
		}

		bool _updating;

		internal void ChildChecked(CompoundButton button, bool isChecked)
		{
			if (_updating || !(button is RadioButton)) return;
			if (isChecked)
			{
				_updating = true;
				for (int i = 0; i < ChildCount; i++)
					if (GetChildAt(i) is RadioButton r && r != button) r.Checked = false;
				_updating = false;
				// Android's RadioGroup gives a child radio button that has no id a generated one
				// when it is added; this stub does not, so the button's Id is recorded as it
				// stands.
				SetChecked(button.Id);
			}
			else if (CheckedRadioButtonId == button.Id) SetChecked(-1);
		}

		void SetChecked(int id) { CheckedRadioButtonId = id; }
	}
}
