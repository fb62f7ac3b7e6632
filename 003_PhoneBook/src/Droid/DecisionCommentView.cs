/*
 * A fixed-height comment box that puts a multiline editor inside a nested scroll view, with an
 * optional template button in the bottom-right corner. Initialize builds the child views.
 * MeasureAndLayout either measures or positions them, depending on its flag, and shrinks the text
 * area so typed text stays above the button. When InterceptTouchEvent is on, touches go through a
 * GestureDetector: a single tap raises either the button event or InterceptedTouch, a long press
 * raises InterceptedLongPress, and lifting or cancelling raises InterceptedTouchEnded. Every text
 * edit strips formatting spans and reports the new text through CommentChanged.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using PhoneBook;
using TextStyle = Android.Graphics.TypefaceStyle;
using Class = System.Type;
using TypeOfClass = Java.Lang.Class;
using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid
{
	public class DecisionCommentView : BaseViewGroup, GestureDetector.IOnGestureListener
	{
		#region Fields

		NestedScrollView nestedScrollView;
		EditText editText;
		ImageButton textTemplateButton;

		/// <summary>
		/// Created on the first intercepted touch and reused for every later one.
		/// </summary>
		GestureDetector gestureDetector;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:PhoneBook.Droid.DecisionCommentView"/> should intercept touch event.
		/// </summary>
		/// <value><c>true</c> if intercept touch event; otherwise, <c>false</c>.</value>
		public bool InterceptTouchEvent { get; set; }

		#endregion

		#region Ctor

		public DecisionCommentView(Context context) : base(context)
		{
		}
		public DecisionCommentView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		public DecisionCommentView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}
		public DecisionCommentView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected DecisionCommentView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		
		#endregion

		/// <summary>
		/// Sets the editor's top and bottom inner padding, and also the gap between the button's
		/// icon and the bottom edge.
		/// </summary>
		public int InnerOffsetVertical { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:PhoneBook.Droid.DecisionCommentView"/> has text template button.
		/// </summary>
		/// <value><c>true</c> if has text template button; otherwise, <c>false</c>.</value>
		public bool HasTextTemplateButton
		{
			get => ViewUtil.IsVisible(textTemplateButton);
			set => ViewUtil.SetVisibility(textTemplateButton, value);
		}

		/// <summary>
		/// Gets or sets the comment.
		/// </summary>
		/// <value>The comment.</value>
		public string Comment
		{
			get => ((TextView)editText).Text;
			set
			{
				((TextView)editText).Text = value;
				// Puts the caret after the last character, so typing continues the assigned text
				// instead of starting before it.
				editText.SetSelection(((TextView)editText).Text.Length);
			}
		}

		/// <summary>
		/// Gets or sets the hint.
		/// </summary>
		/// <value>The hint.</value>
		public string Hint
		{
			get => ((TextView)editText).Hint;
			set => ((TextView)editText).Hint = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:PhoneBook.Droid.DecisionCommentView"/> is editable.
		/// </summary>
		/// <value><c>true</c> if editable; otherwise, <c>false</c>.</value>
		public bool Editable
		{
			// Write-only: disabling the editor blocks input but keeps the text visible.
			set => ((View)editText).Enabled = value;
		}

		#region Methods

		protected override void Initialize()
		{
			base.Initialize();

			SetBackgroundResource(Resource.Drawable.selected_field_bg);

			// Used as the editor's left and right padding and as the button's distance from the
			// right edge.
			InnerOffsetHorizontal = GetDimensionInt(Resource.Dimension.container_margin);
			InnerOffsetVertical = GetDimensionInt(Resource.Dimension.comment_view_vertical_padding);

			// The scroll bar style is applied twice, once through the themed context and once as
			// the default style.
			nestedScrollView = new NestedScrollView(new ContextThemeWrapper(Context, Resource.Style.XScrollBar), null, Resource.Style.XScrollBar);
			nestedScrollView.SetPadding(0, 0, 0, 0);
			AddView(nestedScrollView);

			editText = new EditText(Context)
			{
				Background = null,
				Gravity = GravityFlags.Top | GravityFlags.Left,
				InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine,
				LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
				MovementMethod = new ScrollingMovementMethod()
			};
			editText.SetSingleLine(false);
			editText.SetHintTextColor(GetColor(Resource.Color.comment_input_hint_color));
			editText.SetTextColor(GetColor(Resource.Color.dark_text));
			editText.SetTextSize(ComplexUnitType.Sp, 16f);
			editText.SetTypeface(Font.Regular, TextStyle.Normal);
			editText.AfterTextChanged += TextView_AfterTextChanged;
			editText.TextChanged += TextView_TextChanged;
			((ViewGroup)nestedScrollView).AddView(editText);

			var buttonSize = GetDimensionInt(Resource.Dimension.icon_button_size);
			textTemplateButton = new ImageButton(Context) { Background = null };
			textTemplateButton.SetImageResource(Resource.Drawable.comment_templates);
			// Padding of a full icon-button size on every side enlarges the tap area;
			// MeasureAndLayout subtracts it back so the icon itself lines up with the offsets.
			textTemplateButton.SetPadding(buttonSize, buttonSize, buttonSize, buttonSize);
			textTemplateButton.Click += (a, b) => TextTemplateBtnClick?.Invoke(this, EventArgs.Empty);
			AddView(textTemplateButton);
		}

		/// <summary>
		/// Example: fullHeight 200, InnerOffsetVertical 10, button measured 120 with 40 padding on
		/// each side (a 40 icon). commentHeight = 200 - 10 - 40 = 150. The button's top is placed
		/// at 110, so its icon spans 150 to 190. The editor's bottom padding becomes 10 + 200 - 150
		/// = 60, so its text ends at 140. The return value's height is always fullHeight, whatever
		/// the incoming size.
		/// </summary>
		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			#region Step1

            var width = size.Width;
            var fullHeight = GetDimensionInt(Resource.Dimension.decision_comment_container_height);
			var commentHeight = fullHeight;
			
			//Measure and layout template button
			if (ViewUtil.IsVisible(textTemplateButton))
			{
				commentHeight -= InnerOffsetVertical;
				// The button is measured only in the measuring mode; the layout mode reuses that
				// MeasuredHeight.
				if (!needLayout)
				{
					ViewUtil.Measure(textTemplateButton);
				}

				// Only the icon's height is subtracted, because the padding around it is touch
				// area that may overlap the text.
				commentHeight -= textTemplateButton.MeasuredHeight - textTemplateButton.PaddingTop - textTemplateButton.PaddingBottom;
				if (needLayout)
				{
					ViewUtil.Layout(
						textTemplateButton, 
						width - textTemplateButton.MeasuredWidth + textTemplateButton.PaddingRight - InnerOffsetHorizontal, 
						commentHeight - textTemplateButton.PaddingBottom
					);
				}
			}

			//Set padding for text
			editText.SetPadding(
				InnerOffsetHorizontal,
				InnerOffsetVertical,
				InnerOffsetHorizontal,
				InnerOffsetVertical + fullHeight - commentHeight
			);

			//View group
            if (needLayout)
            {
                ViewUtil.Layout(nestedScrollView, 0, 0);
            }
            else
            {
                // The scroll view always gets the full width and the fixed height; longer text
                // scrolls inside it.
                ViewUtil.SetMeasuredSize(nestedScrollView, width, fullHeight);
            }

			//Edit text
			if (needLayout)
            {
                ViewUtil.Layout(editText, 0, 0);
            }
			else
            {
                ViewUtil.Measure(editText, nestedScrollView.MeasuredWidth);
				// Stretches short content to the scroll view's height, so the editor covers the
				// whole visible box.
				if (editText.MeasuredHeight < nestedScrollView.MeasuredHeight)
				{
					ViewUtil.SetMeasuredSize(editText, editText.MeasuredWidth, nestedScrollView.MeasuredHeight);
				}
            }

			#endregion

			return new Size(width, fullHeight);
		}

		#endregion

		#region Event intercepters

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			// When interception is off, children receive every event unchanged.
			if (!InterceptTouchEvent)
			{
				return false;
			}

			if (gestureDetector == null)
			{
				gestureDetector = new GestureDetector(Context, this);
			}

			// Only OnSingleTapUp returns true, so only a completed single tap makes this method
			// take the event away from the children.
			var result = gestureDetector.OnTouchEvent(ev);

			// The mask drops the pointer-index bits, so multi-touch actions still match Up and
			// Cancel.
			switch (ev.Action & MotionEventActions.Mask)
			{
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					InterceptedTouchEnded?.Invoke(this, EventArgs.Empty);
					break;
			}

			return result;
		}

		private bool IsViewTouched(View view, float x, float y)
		{
			// GetX and GetY include any translation and are in this view's coordinates, matching
			// the intercepted event. The edges count as hits, and the button's padding counts too.
			int tappedViewX = (int)view.GetX();
        	int tappedViewY = (int)view.GetY();
			return x >= tappedViewX && x <= tappedViewX + view.Width && 
					y >= tappedViewY && y <= tappedViewY + view.Height;
		}

		#endregion

		public void ShowKeyboard()
		{
			KeyboardHelper.ShowKeyboard(Context, editText);
		}

		/// <summary>
		/// Caps the comment at this many characters.
		/// </summary>
		public void SetLimit(int maxLength)
		{
			// Replaces any filters already set; the cap applies to typed and pasted text alike.
			editText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(maxLength) });
		}

		public void SetTextColor(int colorId)
		{
			SetTextColor(GetColor(colorId));
		}

		public void SetTextColor(Color color)
		{
			((TextView)editText).SetTextColor(color);
		}

		public void SetHintColor(int colorId)
		{
			SetHintColor(GetColor(colorId));
		}

		public void SetHintColor(Color color)
		{
			((TextView)editText).SetHintTextColor(color);
		}

		#region Event handlers

		private void TextView_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
            var editable = e.Editable;
			// Asking for Java.Lang.Object returns spans of every type.
			var spans = editable.GetSpans(0, ((Java.Lang.ICharSequence)editable).Length(), TypeOfClass.FromType(typeof(Java.Lang.Object)));

			foreach (var span in spans)
			{
				// Strips font, size, color, alignment, image and link styling, for example from
				// pasted rich text. Other spans, such as those the editor uses for selection and
				// composition, stay in place.
				if (span is Android.Text.Style.MetricAffectingSpan ||
					span is Android.Text.Style.ForegroundColorSpan ||
					span is Android.Text.Style.AlignmentSpanStandard ||
					span is Android.Text.Style.ImageSpan ||
					span is Android.Text.Style.URLSpan)
				{
					editable.RemoveSpan(span);
				}
			}
		}

		private void TextView_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Fires for every change, including a value assigned through Comment, and passes the
			// whole current text.
			CommentChanged?.Invoke(this, e.Text.ToString());
		}

		#region GestureDetector.IOnGestureListener

		bool GestureDetector.IOnGestureListener.OnDown(MotionEvent e)
		{
			// Returning false leaves the down event with the children, so the editor still sees
			// the start of the gesture.
			return false;
		}

		bool GestureDetector.IOnGestureListener.OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			return false;
		}

		void GestureDetector.IOnGestureListener.OnLongPress(MotionEvent e)
		{
			// Only raises the event; a long press does not make the intercept take the touch.
			InterceptedLongPress?.Invoke(this, EventArgs.Empty);
		}

		bool GestureDetector.IOnGestureListener.OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		void GestureDetector.IOnGestureListener.OnShowPress(MotionEvent e)
		{
		}

		bool GestureDetector.IOnGestureListener.OnSingleTapUp(MotionEvent e)
		{
			float x= e.GetX();
			float y = e.GetY();
        	// Checked against the button's bounds in this view, so a tap on the button's padding
        	// also counts as a template request.
        	if (IsViewTouched(textTemplateButton, x, y))
			{
            	TextTemplateBtnClick?.Invoke(this, EventArgs.Empty);
			}
			else
			{
				InterceptedTouch?.Invoke(this, EventArgs.Empty);
			}

			// Returning true makes OnInterceptTouchEvent claim the tap.
			return true;
		}

		#endregion

		#endregion

		#region Events

		public event EventHandler<string> CommentChanged;
		public event EventHandler TextTemplateBtnClick;
		/// <summary>
		/// Raised for intercepted single taps anywhere outside the template button.
		/// </summary>
		public event EventHandler InterceptedTouch;
		public event EventHandler InterceptedLongPress;
		/// <summary>
		/// Raised on Up or Cancel of every intercepted gesture, whether or not a tap or long press
		/// was detected.
		/// </summary>
		public event EventHandler InterceptedTouchEnded;

		#endregion
	}
}
