using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
	/// <summary>
	/// The row that adds a person to a list field: the field's title and placeholder while the list
	/// is empty, and the add button; a check error shows under it.
	/// </summary>
	public class AddPersonView : BaseViewGroup, IValidatableUIField
	{
		private TextView titleView;
		private TextView placeholderView;
		private Button addButton;
		private TextView errorView;

		public AddPersonView(Context context) : base(context)
		{
		}

		public AddPersonView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected AddPersonView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public event EventHandler AddPerson;

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				base.Enabled = value;
				addButton.SetVisibility(value);
			}
		}

		public void SetTitle(string title) => titleView.Text = title;

		public void SetAddTitle(string addTitle) => addButton.Text = addTitle;

		/// <summary>
		/// The title and placeholder show only while the list has nobody: the row then stands for
		/// the whole field.
		/// </summary>
		public void SetCanShowPlaceholder(bool canShowPlaceholder)
		{
			titleView.SetVisibility(canShowPlaceholder);
			placeholderView.SetVisibility(canShowPlaceholder);
		}

		public void ShowError(string error) => errorView.ShowFieldError(error);

		public void ClearError() => errorView.ClearFieldError();

		protected override void Initialize()
		{
			SetPadding(UIDimensions.Field.PaddingHorizontal, UIDimensions.Field.PaddingVertical, UIDimensions.Field.PaddingHorizontal, UIDimensions.Field.PaddingVertical);

			titleView = UIFactory.CreateFieldTitle(Context);
			AddView(titleView);
			placeholderView = UIFactory.CreateFieldPlaceholder(Context);
			AddView(placeholderView);
			addButton = new Button(Context);
			addButton.Click += (s, e) => AddPerson?.Invoke(this, EventArgs.Empty);
			AddView(addButton);
			errorView = UIFactory.CreateFieldError(Context);
			errorView.MakeGone();
			AddView(errorView);
		}

		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			int width = size.Width;
			int contentWidth = Math.Max(0, width - PaddingLeft - PaddingRight);
			int y = PaddingTop;
			foreach (var child in new View[] { titleView, placeholderView, addButton, errorView })
			{
				if (!child.IsVisible())
					continue;
				if (needLayout)
					child.Layout(PaddingLeft, y);
				else
					child.Measure(contentWidth);
				y += child.MeasuredHeight + UIDimensions.Field.GapVerticalSmall;
			}
			return new Size(width, y + PaddingBottom);
		}
	}
}
