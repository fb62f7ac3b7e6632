// Stand-in for Android.Widget.TextView: keeps its text (plain or spanned), hint, colours, size,
// typeface and the rest of its state, and tells its watchers when the text changes. Its text is
// not measured: wrap_content gives its padding (or its minimum size).
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
	[Register("android/widget/TextView", DoNotGenerateAcw = true)]
	public partial class TextView : View
	{
		ICharSequence text = new Java.Lang.String("");
		readonly List<ITextWatcher> watchers = new();
		IInputFilter[] filters = new IInputFilter[0];

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			string t = LayoutInflater.ReadString(attrs, "text");
			if (t != null)
				SetText(t, false);
			Hint = LayoutInflater.ReadString(attrs, "hint");
			Gravity = LayoutInflater.ReadGravity(attrs, "gravity");
			if (int.TryParse(attrs?.GetAttributeValue(LayoutInflater.AndroidUri, "maxLines"), out int maxLines))
				MaxLines = maxLines;
			if (System.Enum.TryParse(attrs?.GetAttributeValue(LayoutInflater.AndroidUri, "imeOptions")?.Split('|').FirstOrDefault(o => o.StartsWith("action"))?.Substring(6), true, out Android.Views.InputMethods.ImeAction action))
				ImeOptions = action;
		}
		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
			SetMeasuredDimension(ResolveSize(System.Math.Max(PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize(System.Math.Max(PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));

		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		public virtual string Text
		{
			get => text.ToString();
			set => SetText(value, true);
		}

		public virtual ICharSequence TextFormatted
		{
			get => text;
			set => SetText(value, true);
		}

		public void SetText(string value) => Text = value;


		/// <summary>
		/// The buffer type is ignored here; Android copies the text into a spannable or editable
		/// buffer when that type is asked for.
		/// </summary>
		public void SetText(ICharSequence value, BufferType type) => TextFormatted = value;

		public void SetText(string value, BufferType type) => Text = value;

		public void SetText(int resid) => Text = Context.GetText(resid);

		void SetText(string value, bool notify) => SetText(new Java.Lang.String(value ?? ""), notify);

		void SetText(ICharSequence value, bool notify)
		{
			value ??= new Java.Lang.String("");
			string before = text.ToString(), after = value.ToString();
			if (notify) {
				foreach (var w in watchers.ToList())
					w.BeforeTextChanged(text, 0, before.Length, after.Length);
				BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(before, 0, before.Length, after.Length));
			}
			text = this is EditText ? new SpannableStringBuilder(value) : value;
			if (notify) {
				OnTextChanged(text, 0, before.Length, after.Length);
				foreach (var w in watchers.ToList())
					w.OnTextChanged(text, 0, before.Length, after.Length);
				TextChanged?.Invoke(this, new TextChangedEventArgs(after, 0, before.Length, after.Length));
				// A plain text is copied into a new builder for AfterTextChanged, so edits made
				// there never reach the view; Android makes its text editable whenever watchers
				// are attached and passes that text itself.
				var editable = text as IEditable ?? new SpannableStringBuilder(text);
				foreach (var w in watchers.ToList())
					w.AfterTextChanged(editable);
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
			}
		}

		/// <summary>
		/// Called when the selected range changes (an editable text's SetSelection).
		/// </summary>
		protected virtual void OnSelectionChanged(int selStart, int selEnd)
		{
		}

		protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
		{
		}

		public IEditable EditableText => text as IEditable;

		public int Length() => text.Length();

		public virtual string Hint { get; set; }

		public virtual ICharSequence HintFormatted
		{
			get => Hint == null ? null : new Java.Lang.String(Hint);
			set => Hint = value?.ToString();
		}

		public void SetHint(int resid) => Hint = Context.GetText(resid);

		public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);

		public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

		/// <summary>The editor action a keyboard's action key sends.</summary>
		public void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
		{
			// Only raises EditorAction; Android also moves focus or closes the keyboard for next
			// or done actions when no listener handles them.
			var args = new EditorActionEventArgs(false, actionCode, null);
			EditorAction?.Invoke(this, args);
		}

		public virtual GravityFlags Gravity { get; set; }
		public void SetGravity(GravityFlags gravity) => Gravity = gravity;

		public Color CurrentTextColor { get; private set; } = Color.Black;
		public Android.Content.Res.ColorStateList TextColors { get; private set; }
		public void SetTextColor(Color color) { CurrentTextColor = color; TextColors = Android.Content.Res.ColorStateList.ValueOf(color); }
		public void SetTextColor(Android.Content.Res.ColorStateList colors) { TextColors = colors; CurrentTextColor = new Color(colors?.DefaultColor ?? 0); }
		public Color CurrentHintTextColor { get; private set; } = Color.Gray;
		public void SetHintTextColor(Color color) => CurrentHintTextColor = color;
		public void SetHintTextColor(Android.Content.Res.ColorStateList colors) => CurrentHintTextColor = new Color(colors?.DefaultColor ?? 0);
		public void SetLinkTextColor(Color color) { }
		public void SetHighlightColor(Color color) { }

		public float TextSize { get; set; } = 14f * 3f;
		public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
		public void SetTextSize(float size) => SetTextSize(ComplexUnitType.Sp, size);

		public Typeface Typeface { get; set; }
		/// <summary>
		/// The style is ignored; Android derives a bold or italic face from it.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
		public void SetTypeface(Typeface tf) => Typeface = tf;

		/// <summary>
		/// A new paint on every get, so changes to it never reach the view, unlike Android, which
		/// hands back the view's own paint.
		/// </summary>
		public TextPaint Paint => new TextPaint { TextSize = TextSize, Typeface = Typeface };

		public virtual int MaxLines { get; set; } = int.MaxValue;
		public virtual void SetMaxLines(int maxLines) => MaxLines = maxLines;
		/// <summary>
		/// Sets only the maximum; Android fixes both the minimum and maximum line counts.
		/// </summary>
		public virtual void SetLines(int lines) => MaxLines = lines;
		public virtual void SetMinLines(int minLines) { }
		public virtual void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;
		public virtual void SetSingleLine() => SetSingleLine(true);
		public bool IsSingleLine => MaxLines == 1;
		/// <summary>
		/// Counts newline-separated pieces without wrapping; Android counts the laid-out lines,
		/// which include wrapped ones.
		/// </summary>
		public int LineCount => Text.Split('\n').Length;
		public Layout Layout => new StaticLayout(text, Paint, Width, Layout.Alignment.AlignNormal, 1, 0, false);
		public TextUtils.TruncateAt Ellipsize { get; set; }
		public void SetEllipsize(TextUtils.TruncateAt where) => Ellipsize = where;
		public void SetIncludeFontPadding(bool includepad) => IncludeFontPadding = includepad;
		public bool IncludeFontPadding { get; set; } = true;
		public float LetterSpacing { get; set; }
		public int GetLineBounds(int line, Rect bounds) => Layout.GetLineBounds(line, bounds);
		public void SetAllCaps(bool allCaps) => AllCaps = allCaps;
		public bool AllCaps { get; private set; }
		public void SetLineSpacing(float add, float mult) { LineSpacingExtra = add; LineSpacingMultiplier = mult; }
		public float LineSpacingExtra { get; private set; }
		public float LineSpacingMultiplier { get; private set; } = 1f;
		int? lineHeight;
		/// <summary>The font's line spacing (about 1.17 of its size) with the line spacing set, unless a height was set.</summary>
		public int LineHeight { get => lineHeight ?? (int)System.Math.Round(TextSize * 1.17f * LineSpacingMultiplier + LineSpacingExtra); set => lineHeight = value; }
		public void SetMinWidth(int minPixels) => MinimumWidth = minPixels;
		public void SetMinHeight(int minPixels) => MinimumHeight = minPixels;
		public void SetMaxWidth(int maxPixels) => MaxWidth = maxPixels;
		public int MaxWidth { get; private set; } = int.MaxValue;
		/// <summary>
		/// Ignored here, unlike Android, which caps the view's height.
		/// </summary>
		public void SetMaxHeight(int maxPixels) { }
		public void SetMinEms(int minEms) { }
		public void SetMaxEms(int maxEms) { }
		public void SetEms(int ems) { }
		public void SetTextIsSelectable(bool selectable) => TextIsSelectable = selectable;
		public bool TextIsSelectable { get; private set; }
		public void SetTextAppearance(int resId) { }
		public void SetTextAppearance(Context context, int resId) { }
		public void SetShadowLayer(float radius, float dx, float dy, Color color) { }
		public void SetHorizontallyScrolling(bool whether) { }
		public void SetCursorVisible(bool visible) { }
		public void SetRawInputType(InputTypes type) => InputType = type;
		public PaintFlags PaintFlags { get; set; }
		public virtual InputTypes InputType { get; set; }
		public virtual Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
		/// <summary>A text with a movement method takes touches (they go to the method too).</summary>
		public Android.Text.Method.IMovementMethod MovementMethod
		{
			get => movementMethod;
			set {
				movementMethod = value;
				if (value != null)
					Clickable = true;
			}
		}
		Android.Text.Method.IMovementMethod movementMethod;

		public override bool OnTouchEvent(MotionEvent e)
		{
			bool handled = base.OnTouchEvent(e);
			return movementMethod != null && text is ISpannable spannable && movementMethod.OnTouchEvent(this, spannable, e) || handled;
		}

		public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
		public Android.Text.Method.IKeyListener KeyListener { get; set; }
		public bool LinksClickable { get; set; } = true;
		public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }
		public int CompoundDrawablePadding { get; set; }

		/// <summary>
		/// Filters are only kept: SetText never runs them, whereas Android passes each new text
		/// through every filter.
		/// </summary>
		public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];
		public IInputFilter[] GetFilters() => filters;

		public Drawable[] GetCompoundDrawables() => compoundDrawables;
		Drawable[] compoundDrawables = new Drawable[4];
		public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) => compoundDrawables = new[] { left, top, right, bottom };
		public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) => SetCompoundDrawables(left, top, right, bottom);
		public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) =>
			SetCompoundDrawables(Res(left), Res(top), Res(right), Res(bottom));
		public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) => SetCompoundDrawablesWithIntrinsicBounds(start, top, end, bottom);
		public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom) => SetCompoundDrawables(start, top, end, bottom);
		Drawable Res(int id) => id == 0 ? null : Context.GetDrawable(id);

		public virtual string Error { get; set; }
		public void SetError(string error, Drawable icon) => Error = error;

		public enum BufferType
		{
			Normal = 0,
			Spannable = 1,
			Editable = 2,
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
			{
				Handled = handled;
				ActionId = actionId;
				Event = e;
			}

			public bool Handled { get; set; }
			public Android.Views.InputMethods.ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}
	}

	[Register("android/widget/EditText", DoNotGenerateAcw = true)]
	public partial class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Focusable = true; }
		protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int SelectionStart { get; private set; }
		public int SelectionEnd { get; private set; }

		public void SetSelection(int index) => SetSelection(index, index);

		/// <summary>
		/// Takes any values without a range check; Android throws IndexOutOfBoundsException for a
		/// position outside the text.
		/// </summary>
		public void SetSelection(int start, int stop)
		{
			SelectionStart = start;
			SelectionEnd = stop;
			OnSelectionChanged(start, stop);
		}

		public void SelectAll() => SetSelection(0, Length());
	}

	[Register("android/widget/Button", DoNotGenerateAcw = true)]
	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Clickable = true; }
		protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}
}

namespace Android.Text.Util
{
	[Flags]
	public enum MatchOptions
	{
		WebUrls = 1,
		EmailAddresses = 2,
		PhoneNumbers = 4,
		All = 15,
	}
}
