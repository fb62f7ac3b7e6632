using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// A field of the document's card: its title (with the "auto" sticker when the value was filled
	/// in from the files), its value below and, while the field is editable, the edit button on the
	/// right; a check error shows under the value. Tapping the field edits it, tapping the sticker
	/// shows where the value was found.
	/// </summary>
	public abstract class BaseUIField : BaseViewGroup, IValidatableUIField
	{
		private TextView titleView;
		private TextView autoSticker;
		private ImageButton editButton;
		private TextView errorView;
		private View valueView;

		protected BaseUIField(Context context) : base(context)
		{
		}

		protected BaseUIField(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected BaseUIField(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler Edit;

		public event EventHandler ShowPreview;

		public string Title
		{
			get => titleView.Text;
			set => titleView.Text = value;
		}

		public bool Auto
		{
			get => autoSticker.IsVisible();
			set => autoSticker.SetVisibility(value);
		}

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;
				editButton.SetVisibility(value);
			}
		}

		public void ShowError(string error) => errorView.ShowFieldError(error);

		public void ClearError() => errorView.ClearFieldError();

		private TextView valueTextView;

		/// <summary>
		/// The view that shows the field's value: by default its text (see ShowValue).
		/// </summary>
		protected virtual View CreateValueView() => valueTextView = UIFactory.CreateFieldPlaceholder(Context);

		/// <summary>
		/// Shows the value as the field's text.
		/// </summary>
		protected void ShowValue(string value) => ShowValue(valueTextView, value);

		/// <summary>
		/// A value shown as text: the value in the text colour, or the placeholder while there is
		/// none.
		/// </summary>
		protected static void ShowValue(TextView valueView, string value)
		{
			bool empty = string.IsNullOrEmpty(value);
			valueView.Text = empty ? UITexts.FieldPlaceholder : value;
			valueView.SetTextColor(ViewUtil.GetColor(empty ? Resource.Color.system_gray_2 : Resource.Color.Text_Normal));
		}

		protected override void Initialize()
		{
			SetPadding(UIDimensions.Field.PaddingHorizontal, UIDimensions.Field.PaddingVertical, UIDimensions.Field.PaddingHorizontal, UIDimensions.Field.PaddingVertical);

			titleView = UIFactory.CreateFieldTitle(Context);
			AddView(titleView);

			autoSticker = UIFactory.CreateAutoSticker(Context);
			autoSticker.MakeGone();
			autoSticker.Click += (s, e) => ShowPreview?.Invoke(this, EventArgs.Empty);
			AddView(autoSticker);

			valueView = CreateValueView();
			AddView(valueView);

			editButton = UIFactory.CreateFieldEditButton(Context);
			editButton.Click += (s, e) => RaiseEdit();
			AddView(editButton);

			errorView = UIFactory.CreateFieldError(Context);
			errorView.MakeGone();
			AddView(errorView);

			Click += (s, e) => RaiseEdit();
		}

		protected void RaiseEdit()
		{
			if (Enabled)
				Edit?.Invoke(this, EventArgs.Empty);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			int width = size.Width;
			int left = PaddingLeft;
			if (!needLayout)
			{
				editButton.Measure();
				int editWidth = editButton.IsVisible() ? editButton.MeasuredWidth + UIDimensions.Field.EditBtnMarginLeft : 0;
				int contentWidth = Math.Max(0, width - PaddingLeft - PaddingRight - editWidth);
				autoSticker.Measure();
				titleView.Measure(Math.Max(0, contentWidth - (autoSticker.IsVisible() ? autoSticker.MeasuredWidth + UIDimensions.Field.AutoStickerMarginLeft : 0)));
				valueView.Measure(contentWidth);
				errorView.Measure(contentWidth);
			}

			int y = PaddingTop;
			if (needLayout)
			{
				titleView.Layout(left, y);
				if (autoSticker.IsVisible())
					autoSticker.Layout(left + titleView.MeasuredWidth + UIDimensions.Field.AutoStickerMarginLeft, y);
			}
			y += Math.Max(titleView.MeasuredHeight, autoSticker.IsVisible() ? autoSticker.MeasuredHeight : 0) + UIDimensions.Field.GapVerticalSmall;
			if (needLayout)
				valueView.Layout(left, y);
			int valueTop = y;
			y += valueView.MeasuredHeight;
			if (needLayout && editButton.IsVisible())
				editButton.Layout(width - PaddingRight - editButton.MeasuredWidth, valueTop + (valueView.MeasuredHeight - editButton.MeasuredHeight) / 2);
			if (errorView.IsVisible())
			{
				y += UIDimensions.Field.ErrorMarginTop;
				if (needLayout)
					errorView.Layout(left, y);
				y += errorView.MeasuredHeight;
			}
			return new Size(width, y + PaddingBottom);
		}
	}
}
