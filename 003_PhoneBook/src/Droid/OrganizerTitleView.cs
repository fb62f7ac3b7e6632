/*
 * Builds a two-line toolbar title: a vertical stack with a larger black title and a smaller gray
 * subtitle under it. Each line is centered, kept to a single line and cut with an ellipsis at the
 * end. Every constructor runs the same setup, so both text views exist however the view is
 * created. Callers fill them in only through the title-item interface.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace PhoneBook.Droid
{
	public class OrganizerTitleView : LinearLayout, IToolbarTitleItemView
	{
		TextView titleTextView;
		TextView subtitleTextView;

		#region Конструкторы

		public OrganizerTitleView(Context context)
			: base(context)
		{
			Init();
		}

		public OrganizerTitleView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Init();
		}

		public OrganizerTitleView(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
			Init();
		}

		public OrganizerTitleView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
			Init();
		}

		protected OrganizerTitleView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
			Init();
		}

		#endregion

		#region Инициализация

		void Init()
		{
			// Vertical orientation is what puts the subtitle under the title. Both children use
			// wrap-content width with center-horizontal gravity, so each one is centered on its
			// own.
			Orientation = Orientation.Vertical;

			titleTextView =
				new TextView(Context)
				{
					TextAlignment = Android.Views.TextAlignment.Center,
					Ellipsize = TextUtils.TruncateAt.End,
					LayoutParameters =
						new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
						{
							Gravity = Android.Views.GravityFlags.CenterHorizontal
						},
				};
			titleTextView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
			titleTextView.SetTextSize(ComplexUnitType.Dip, 20);
			titleTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.BlackColor));
			titleTextView.SetSingleLine();
			AddView(titleTextView);

			// The subtitle sits 2 dp below the title; the gap is converted to pixels because
			// layout margins take pixels.
			subtitleTextView =
				new TextView(Context)
				{
					TextAlignment = Android.Views.TextAlignment.Center,
					Ellipsize = TextUtils.TruncateAt.End,
					LayoutParameters =
						new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
						{
							TopMargin = ViewUtil.DpToPxInt(2f),
							Gravity = Android.Views.GravityFlags.CenterHorizontal
						},
				};
			subtitleTextView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
			subtitleTextView.SetTextSize(ComplexUnitType.Dip, 14);
			subtitleTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.Gray2Color));
			subtitleTextView.SetSingleLine();
			AddView(subtitleTextView);
		}

		#endregion

		#region IToolbarTitleItemView

		/// <summary>
		/// Explicit interface implementation: the text views can be reached only through an
		/// IToolbarTitleItemView reference, not through the class itself.
		/// </summary>
		TextView IToolbarTitleItemView.TitleTextView
		{
			get
			{
				return titleTextView;
			}
		}

		TextView IToolbarTitleItemView.SubtitleTextView
		{
			get
			{
				return subtitleTextView;
			}
		}

		#endregion
	}
}
