/*
 * Wraps a list item with a title and a subtitle text view whose visibility can depend on whether
 * they hold text. The gap between them is the subtitle's top padding. It is taken from the layout
 * at construction and applied only while the title is visible, so every visibility change re-runs
 * the margin update. Subclasses pass their own view ids through the protected constructor and
 * extend the protected update hooks. Taps on the whole item are re-raised as Click.
 */
using Android.Views;
using Android.Widget;
using System;

namespace PhoneBook.Droid
{
    public class OrderTitleSubtitleViewHolder : BaseCustomViewHolder
    {
        bool needToHideTitleWhenNoText;
        bool needToHideSubtitleWhenNoText;

        int titleSubtitleMargin;

        public OrderTitleSubtitleViewHolder(View itemView)
            : this(itemView,
                  Resource.Id.order_doc_menu_title_text_view,
                  Resource.Id.order_doc_menu_subtitle_text_view)
        {
        }

        protected OrderTitleSubtitleViewHolder(View itemView, int titleTextViewId, int subtitleTextViewId) : base(itemView)
        {
            TitleTextView = itemView.FindViewById<TextView>(titleTextViewId);
            SubtitleTextView = itemView.FindViewById<TextView>(subtitleTextViewId);
            // Captures the layout's subtitle top padding as the default gap before any update can
            // set it to zero.
            titleSubtitleMargin = SubtitleTextView.PaddingTop;

            ItemView.Click += (a, b) => Click?.Invoke(this, EventArgs.Empty);
        }

        public TextView TitleTextView { get; private set; }
        public TextView SubtitleTextView { get; private set; }

        public string TitleText
        {
            get
            {
                return TitleTextView.Text;
            }
            set
            {
                TitleTextView.Text = value;
                UpdateTitleVisibility();
            }
        }

        public string SubtitleText
        {
            get
            {
                return SubtitleTextView.Text;
            }
            set
            {
                // SubtitleTextChanged fires after visibility is updated, and only when the text
                // differs from the previous text.
                var oldValue = SubtitleTextView.Text;
                SubtitleTextView.Text = value;
                UpdateSubtitleVisibility();

                if (oldValue != value)
                    SubtitleTextChanged?.Invoke(this, value);
            }
        }

        public int TitleSubtitleMargin
        {
            get
            {
                return titleSubtitleMargin;
            }
            set
            {
                // Skips the padding update when the margin is unchanged.
                if (titleSubtitleMargin == value)
                    return;

                titleSubtitleMargin = value;
                UpdateTitleSubtitleMargin();
            }
        }

        /// <summary>
        /// Both hide flags default to false, which keeps the views visible even when their text is
        /// empty.
        /// </summary>
        public virtual bool NeedToHideTitleWhenNoText
        {
            get
            {
                return needToHideTitleWhenNoText;
            }
            set
            {
                // Title visibility is re-evaluated when this flag or TitleText is set.
                needToHideTitleWhenNoText = value;
                UpdateTitleVisibility();
            }
        }

        public virtual bool NeedToHideSubtitleWhenNoText
        {
            get
            {
                return needToHideSubtitleWhenNoText;
            }
            set
            {
                needToHideSubtitleWhenNoText = value;
                UpdateSubtitleVisibility();
            }
        }

        public event EventHandler<string> SubtitleTextChanged;
        public event EventHandler Click;

        public void SetViewBackgroundResource(int resId)
        {
            ItemView.SetBackgroundResource(resId);
        }

        /// <summary>
        /// These padding setters change only the named sides and keep the item view's current
        /// padding on the rest.
        /// </summary>
        public virtual void SetItemHorizontalPadding(int horizontalPadding)
        {
            ItemView.SetPadding(
                horizontalPadding,
                ItemView.PaddingTop,
                horizontalPadding,
                ItemView.PaddingBottom);
        }

        public virtual void SetItemPaddingTop(int paddingTop)
        {
            ItemView.SetPadding(
                ItemView.PaddingLeft,
                paddingTop,
                ItemView.PaddingRight,
                ItemView.PaddingBottom);
        }

        public virtual void SetItemPaddingBottom(int paddingBottom)
        {
            ItemView.SetPadding(
                ItemView.PaddingLeft,
                ItemView.PaddingTop,
                ItemView.PaddingRight,
                paddingBottom);
        }

        protected virtual void UpdateTitleVisibility()
        {
            // The title stays visible unless hiding is requested and the text is empty. With the
            // flag on and empty text, the title is hidden, which also drops the subtitle's top
            // padding to 0.
            TitleTextView.SetVisibility(!NeedToHideTitleWhenNoText || !string.IsNullOrEmpty(TitleTextView.Text));
            UpdateTitleSubtitleMargin();
        }

        protected virtual void UpdateSubtitleVisibility()
        {
            SubtitleTextView.SetVisibility(!NeedToHideSubtitleWhenNoText || !string.IsNullOrEmpty(SubtitleTextView.Text));
            UpdateTitleSubtitleMargin();
        }

        protected virtual void UpdateTitleSubtitleMargin()
        {
            // With a margin of 8, the subtitle gets top padding 8 under a visible title and 0 when
            // the title is hidden, so no gap is left above a lone subtitle.
            int topPadding = TitleTextView.IsVisible() ? titleSubtitleMargin : 0;
            SubtitleTextView.SetPadding(
                SubtitleTextView.PaddingLeft,
                topPadding,
                SubtitleTextView.PaddingRight,
                SubtitleTextView.PaddingBottom);
        }
    }
}
