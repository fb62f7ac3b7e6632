/*
 * Extends a document header with a second subtitle line and an optional rounded text sticker
 * beside the open/close button. MeasureAndLayout places the button at the top right and the
 * sticker to its left. The title fills the space left of both, and the two subtitles follow,
 * narrowed only while they are still level with the sticker or button. The SetSecondSubtitle
 * methods forward to helpers of the base header, and ShowSticker and HideSticker toggle the
 * sticker together with its text and background. The measure pass (needLayout false) must precede
 * the layout pass, which reuses the measured sizes.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace PhoneBook.Droid
{
    public class ResolutionHeaderView : DocumentDataHeaderView
    {
        public ResolutionHeaderView(Context context) : base(context)
        {
        }

        public ResolutionHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ResolutionHeaderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ResolutionHeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ResolutionHeaderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected TextView SecondSubtitleView
        {
            get;
            private set;
        }

        protected TextView StickerView
        {
            get;
            private set;
        }

        /// <summary>
        /// The gap between the sticker and the right edge, used only when no button is visible.
        /// </summary>
        protected int StickerMarginRight
        {
            get
            {
                return GetDimensionInt(Resource.Dimension.resolution_header_offset_1);
            }
        }

        /// <summary>
        /// The gap between the sticker and the button, used when the button is visible.
        /// </summary>
        protected int StickerMarginFromButton
        {
            get
            {
                return GetDimensionInt(Resource.Dimension.resolution_header_offset_2);
            }
        }

        /// <summary>
        /// An extra downward shift of the sticker's top below OffsetVertical.
        /// </summary>
        protected int StickerMarginTopAdditional
        {
            get
            {
                return GetDimensionInt(Resource.Dimension.resolution_header_offset_3);
            }
        }

        protected override void Initialize()
        {
			base.Initialize();
            SecondSubtitleView = CreateTitleView();
            int hor = GetDimensionInt(Resource.Dimension.resolution_sticker_padding_horizontal);
            int ver = GetDimensionInt(Resource.Dimension.resolution_sticker_padding_vertical);
            StickerView = new TextView(Context)
            {
                TextAlignment = Android.Views.TextAlignment.Center
            };
            // Hidden until ShowSticker supplies text and a background.
            ViewUtil.SetVisibility(StickerView, false);
            StickerView.SetPadding(hor, ver, hor, ver);
            StickerView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            StickerView.SetAllCaps(true);
            StickerView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.resolution_sticker_text_size));
            StickerView.SetSingleLine(true);
            StickerView.SetIncludeFontPadding(false);
            StickerView.SetTextColor(GetColor(Resource.Color.white_0));
            AddView(StickerView);
        }

        /// <summary>
        /// Height is the lowest bottom among the title, subtitles, sticker and button, plus
        /// OffsetVertical. The button is measured even when hidden, and its height still centres a
        /// shorter title and counts toward the bottom bound.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            bool shouldMeasure = !needLayout;
            int width = size.Width;

            int currentTop = OffsetVertical;
            int newCurrentTop = currentTop;
            int stickerTop = currentTop;
            stickerTop += StickerMarginTopAdditional;
            int buttonTop = currentTop;

            // Кнопка закрепления
            bool hasButton = ViewUtil.IsVisible(OpenOrCloseButton);
            if (shouldMeasure)
            {
                ViewUtil.Measure(OpenOrCloseButton, ButtonWidthHeight, ButtonWidthHeight, true, true);
            }
            int buttonWidth = OpenOrCloseButton.MeasuredWidth;
            int buttonHeight = OpenOrCloseButton.MeasuredHeight;
            // With width 400, a ButtonMarginRight of 8 and a button 40 wide, the button starts at
            // 352.
            int buttonLeft = hasButton ? width - ButtonMarginRight - buttonWidth : 0;
            if (hasButton && needLayout)
            {
                ViewUtil.Layout(OpenOrCloseButton, buttonLeft, buttonTop);
            }

            // Стикер
            bool hasSticker = ViewUtil.IsVisible(StickerView);
            int stickerLeft = 0;
            int stickerWidth = 0;
            int stickerHeight = 0;
            if (hasSticker)
            {
                if (shouldMeasure)
                {
                    ViewUtil.Measure(StickerView, int.MaxValue, int.MaxValue, false, false);
                }
                stickerWidth = StickerView.MeasuredWidth;
                stickerHeight = StickerView.MeasuredHeight;
                // The sticker sits left of the button, or against the right margin when there is
                // no button. For example, buttonLeft 352, a gap of 8 and a sticker width of 80
                // give 264.
                stickerLeft = hasButton ? buttonLeft - StickerMarginFromButton - stickerWidth : width - StickerMarginRight - stickerWidth;
                if (needLayout)
                {
                    ViewUtil.Layout(StickerView, stickerLeft, stickerTop);
                }
            }

            // Заголовок
            int titleWidth;
            // The title stops before the leftmost right-side item: the sticker if shown, else the
            // button, else it gets the full inner width.
            if (hasSticker)
            {
                titleWidth = stickerLeft - InnerOffsetHorizontal - TitleMarginRight;
            }
            else if (hasButton)
            {
                titleWidth = buttonLeft - InnerOffsetHorizontal - TitleMarginRight;
            }
            else
            {
                titleWidth = width - InnerOffsetHorizontal * 2;
            }
            if (shouldMeasure)
            {
                ViewUtil.Measure(TitleView, titleWidth, int.MaxValue, true, false);
            }
            int titleHeight = TitleView.MeasuredHeight;
            // Высота заголовка меньше кнопки
            if (titleHeight < buttonHeight)
            {
                // A title shorter than the button is centred against it, and the shift also moves
                // currentTop so the subtitles start below the centred title. With a button of 48
                // and a title of 30, the shift is 9px.
                newCurrentTop = currentTop += (buttonHeight - titleHeight) / 2;
            }
            if (needLayout)
            {
                ViewUtil.Layout(TitleView, InnerOffsetHorizontal, newCurrentTop);
            }
            newCurrentTop = currentTop + titleHeight;
            int stickerBottomBound = stickerTop + stickerHeight;
            int buttonBottomBound = buttonTop + buttonHeight;
            // max tracks the lowest bottom so far, so a tall sticker or button can make the header
            // taller than its text column.
            int max = Math.Max(newCurrentTop, Math.Max(stickerBottomBound, buttonBottomBound));
            currentTop = newCurrentTop;

            var subtitles = new[]
            {
                SubtitleView,
                SecondSubtitleView
            };
            foreach (var tv in subtitles)
            {
                if (ViewUtil.IsVisible(tv))
                {
                    newCurrentTop = currentTop += SubtitleMarginTop;
                    int availableWidth;
                    // Subtitles starting above the sticker's or button's bottom get the same
                    // narrowed width as the title, and later ones get the full inner width. The
                    // sticker test comes first because the sticker lies further left.
                    if (currentTop < stickerBottomBound && hasSticker)
                    {
                        availableWidth = stickerLeft - InnerOffsetHorizontal - TitleMarginRight;
                    }
                    else if (currentTop < buttonBottomBound && hasButton)
                    {
                        availableWidth = buttonLeft - InnerOffsetHorizontal - TitleMarginRight;
                    }
                    else
                    {
                        availableWidth = width - InnerOffsetHorizontal * 2;
                    }
                    if (needLayout)
                    {
                        ViewUtil.Layout(tv, InnerOffsetHorizontal, currentTop);
                    }
                    else
                    {
                        ViewUtil.Measure(tv, availableWidth, int.MaxValue, true, false);
                    }
                    newCurrentTop = currentTop = currentTop + tv.MeasuredHeight;
                    if (max < newCurrentTop)
                    {
                        max = newCurrentTop;
                    }
                }
            }

            // The bottom offset mirrors the OffsetVertical used at the top.
            max += OffsetVertical;
            return new Size(width, max);
        }

        public void SetSecondSubtitleIcon(int iconId)
        {
            SetIcon(SecondSubtitleView, iconId);
        }

        public void SetSecondSubtitleIcon(Drawable icon)
        {
            SetIcon(SecondSubtitleView, icon);
        }

        public void SetSecondSubtitle(string text)
        {
            SetText(SecondSubtitleView, text);
        }

        public void SetSecondSubtitleFormatted(SpannableString textFormatted)
        {
            SetTextFormatted(SecondSubtitleView, textFormatted);
        }

        public void SetSecondSubtitleTypeFace(Typeface tf, TypefaceStyle style = TypefaceStyle.Normal)
        {
            SetTypeFace(SecondSubtitleView, tf, style);
        }

        public void SetSecondSubtitleTextColor(Color color)
        {
            SetTextColor(SecondSubtitleView, color);
        }

        public void SetSecondSubtitleTextSize(ComplexUnitType unitType, float size)
        {
            SetTextSize(SecondSubtitleView, unitType, size);
        }

        public void ShowSticker(string text, Color backgroundColor, Color borderColor)
        {
            // Устанавливаем фон
            GradientDrawable stickerBackground = new GradientDrawable();
            stickerBackground.SetColor(backgroundColor);
            stickerBackground.SetCornerRadius(GetDimension(Resource.Dimension.resolution_sticker_corner_radius));
            stickerBackground.SetStroke(GetDimensionInt(Resource.Dimension.divider), borderColor);
            // Добавляем текст
            StickerView.Text = text;
            StickerView.Background = stickerBackground;
            ViewUtil.SetVisibility(StickerView, true);
        }

        public void HideSticker()
        {
            // Only the text is cleared; the background from the last ShowSticker remains until
            // ShowSticker is called again.
            StickerView.Text = string.Empty;
            ViewUtil.SetVisibility(StickerView, false);
        }
    }
}
