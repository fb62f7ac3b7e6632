/*
 * Lays out the PIN screen's widgets by hand. Initialize creates the logo, description, error text,
 * dot indicator, attempts message and keypad. MeasureAndLayout runs once to measure them and once
 * to place them. The keypad is pinned to the bottom and the rest stack down from the top. On the
 * measuring pass the logo is hidden when the stack would not fit above the keypad with the
 * configured threshold to spare. The attempts message is sized for the longest text given through
 * SetFullMessageForMeasure, so later text changes don't alter that decision.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace PhoneBook.Droid
{
	public class PinCodeEntryView : BaseViewGroup
	{
		#region Конструкторы

		public PinCodeEntryView(Context context)
			: base(context)
		{
		}

		public PinCodeEntryView(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
		}

		public PinCodeEntryView(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
		}

		public PinCodeEntryView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
			: base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected PinCodeEntryView(IntPtr javaReference, JniHandleOwnership transfer) 
			: base(javaReference, transfer)
		{
		}

		#endregion

		#region Виджеты

		public ImageView LogoView
		{
			get;
			private set;
		}

		public TextView DescriptionView
		{
			get;
			private set;
		}

		public TextView ErrorView
		{
			get;
			private set;
		}

		public PinCodeIndicatorView IndicatorView
		{
			get;
			private set;
		}

		public TextView MessageView
		{
			get;
			private set;
		}

		public PinCodeKeyboardView KeyboardView
		{
			get;
			private set;
		}

		#endregion

		#region Инициализация

		protected override void Initialize()
		{
			// Shared style for the three centered text views; only the color differs.
			TextView createTextView(int textColorId)
			{
				TextView textView =
					new TextView(Context)
					{
						TextAlignment = Android.Views.TextAlignment.Center,
					};
				textView.SetLineSpacing(GetDimension(Resource.Dimension.PinCodeEntry_Text_LineSpacingExtra), 1.0f);
				textView.SetTextSize(Android.Util.ComplexUnitType.Px, GetDimension(Resource.Dimension.PinCodeEntry_Text_FontSize));
				textView.SetTextColor(GetColor(textColorId));
				textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
				return textView;
			}

			base.Initialize();

			LogoView = new ImageView(Context);
			LogoView.SetScaleType(ImageView.ScaleType.FitCenter);
			LogoView.SetImageResource(Resource.Drawable.logo_medium_ic);
			AddView(LogoView);

			DescriptionView = createTextView(Resource.Color.ResultColor);
			DescriptionView.Text = Context.GetText(Resource.String.PinCodeEntry_DescriptionText);
			AddView(DescriptionView);

			ErrorView = createTextView(Resource.Color.ErrorColor);
			ErrorView.Text = Context.GetText(Resource.String.PinCodeEntry_ErrorText);
			AddView(ErrorView);

			IndicatorView = new PinCodeIndicatorView(Context);
			AddView(IndicatorView);

			MessageView = createTextView(Resource.Color.ResultColor);
			AddView(MessageView);

			KeyboardView = new PinCodeKeyboardView(Context);
			AddView(KeyboardView);
		}

		protected override Android.Util.Size MeasureAndLayout(Size size, bool needLayout)
		{
			// Новые данные
			int logoTopMargin = GetDimensionInt(Resource.Dimension.PinCodeEntry_Logo_TopMargin);
			int keyboardBottomMargin = GetDimensionInt(Resource.Dimension.PinCodeEntry_Keyboard_BottomMargin);
			int sideMargin = GetDimensionInt(Resource.Dimension.PinCodeEntry_SideMargin);
			int elementTopMargin = GetDimensionInt(Resource.Dimension.PinCodeEntry_Element_TopMargin);
			int indicatorTopMargin = GetDimensionInt(Resource.Dimension.PinCodeEntry_Indicator_TopMargin);
			int screenHeightThreshold = GetDimensionInt(Resource.Dimension.PinCodeEntry_ScreenHeight_Threshold);

			// Сохранённые данные
			int width = size.Width;
			int height = size.Height;
			// Text views and keypad get the width minus both side margins; for example, a width of
			// 1080 and a side margin of 48 give 984.
			int elementWidth = width - sideMargin * 2;
			int topY = logoTopMargin;

			// Measuring pass only. The layout pass relies on the MeasuredWidth and MeasuredHeight
			// set here, so it has to follow a measuring pass.
			if (!needLayout)
			{
				ViewUtil.Measure(LogoView, elementWidth);
				ViewUtil.Measure(DescriptionView, elementWidth);
				ViewUtil.Measure(IndicatorView);
				ViewUtil.Measure(ErrorView, elementWidth);
				ViewUtil.Measure(MessageView, elementWidth);
				ViewUtil.Measure(KeyboardView, elementWidth);
			}

			// Top of the keypad, which sits keyboardBottomMargin above the bottom edge; for
			// example, a height of 1800, a margin of 40 and a keypad of 900 give 860. Both passes
			// compute it because the logo check uses it too.
			int keyboardTopMargin = height - keyboardBottomMargin - KeyboardView.MeasuredHeight;

			if (needLayout)
			{
				ViewUtil.Layout(KeyboardView, (width - KeyboardView.MeasuredWidth) / 2, keyboardTopMargin);
			}

			if (needLayout)
			{
				// The logo's visibility was decided on the measuring pass. When the logo is
				// hidden, the description moves up to logoTopMargin.
				if (ViewUtil.IsVisible(LogoView))
				{
					ViewUtil.Layout(LogoView, (width - LogoView.MeasuredWidth) / 2, topY);
					topY += LogoView.MeasuredHeight + elementTopMargin;
				}

				// Description and ErrorView share this spot; both are placed at the same top.
				ViewUtil.Layout(DescriptionView, (width - DescriptionView.MeasuredWidth) / 2, topY);
				ViewUtil.Layout(ErrorView, (width - ErrorView.MeasuredWidth) / 2, topY);
				// Only the description height advances topY for the shared spot, so the error text
				// is given the same vertical room.
				topY += DescriptionView.MeasuredHeight;
				topY += indicatorTopMargin;

				ViewUtil.Layout(IndicatorView, (width - IndicatorView.MeasuredWidth) / 2, topY);
				topY += IndicatorView.MeasuredHeight;
				topY += indicatorTopMargin;

				ViewUtil.Layout(MessageView, (width - MessageView.MeasuredWidth) / 2, topY);
				topY += MessageView.MeasuredHeight;
			}
			else
			{
				// Расчёт самой длинной надписи MessageView заранее позволяет не менять авторасчёт
				// высоты при изменении сообщения
				// Нужно вычислить максимальную, т.к. в текст сообщения может добавиться текст
				// о том, что следующая попытка приведёт к сбросу
				var messageViewRequiredHeight = System.Math.Max(MessageView.MeasuredHeight, MeasureTextHeight(MessageView, fullMessage, elementWidth));

				// Показ лого допустим, если не нарушается порог, указанный в конфиге
				bool logoVisible =
					logoTopMargin +
					LogoView.MeasuredHeight +
					elementTopMargin +
					DescriptionView.MeasuredHeight +
					indicatorTopMargin +
					IndicatorView.MeasuredHeight +
					indicatorTopMargin +
					messageViewRequiredHeight < keyboardTopMargin - screenHeightThreshold;

				// Example: with the keypad top at 860 and a threshold of 100, the logo stays only
				// if the stacked heights and margins sum to less than 760 px. Otherwise it is
				// hidden, and the layout pass skips it.
				ViewUtil.SetVisibility(LogoView, logoVisible);
			}

			// The view always takes the whole size it is given.
			return size;
		}

		#endregion

		#region Высота MessageView

		string fullMessage = string.Empty;

		/// <summary>
		/// Should be called before the first measure; the fragment passes the one-attempt-left
		/// text, its longest.
		/// </summary>
		public void SetFullMessageForMeasure(string message)
		{
			fullMessage = message;
		}

		/// <summary>
		/// Builds a StaticLayout with the TextView's paint, line spacing and padding setting. That
		/// gives the height the text would wrap to at the given width without changing the view's
		/// own text.
		/// </summary>
		static int MeasureTextHeight(TextView tv, string text, int width)
		{
			TextPaint paint = tv.Paint;
			Android.Text.Layout.Alignment alignment = Android.Text.Layout.Alignment.AlignNormal;
			float spacingMultiplier = tv.LineSpacingMultiplier;
			float spacingAddition = tv.LineSpacingExtra;
			bool includePadding = tv.IncludeFontPadding;
			StaticLayout staticLayout = new StaticLayout(text, paint, width, alignment, spacingMultiplier, spacingAddition, includePadding);
			return staticLayout.Height;
		}

		#endregion
	}
}
