/*
 * Shows one file as a row: an icon, the name ellipsized in the middle, its size, a delete or image
 * action button, and a progress bar along the bottom. SetData fills the row and passes a Status to
 * SetState, which picks the visible buttons and icon. The action button raises a download or
 * cancel event depending on that status. Progress arrives through IProgress.Report, which posts to
 * the main thread, and reaching 1 switches the row to Loaded. SetMode chooses between the size
 * label under the name (Default) and beside it (CommentFile).
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Utility;
using System;

namespace PhoneBook.Droid
{
    public class FileItemView<FileT> : BaseViewGroup, IProgress<double> where FileT : IFile
    {
        /// <summary>
        /// Download state of the shown file. It decides which buttons SetState shows and which
        /// event the action button raises.
        /// </summary>
        public enum Status
        {
            NotLoaded,
            Loading,
            Loaded
        }

        private ImageView iconView;
        private TextView titleView;
        private TextView sizeView;
        private Button deleteButton;
        private ImageButton actionButton;
        private ProgressBar progressBar;

        /// <summary>
        /// Passed to every event. It stays at its default value until SetData, so clicks before
        /// that send the default.
        /// </summary>
        private FileT file;
        /// <summary>
        /// Whether a loaded file may be deleted. Only SetState reads it, so SetData stores it
        /// before calling SetState.
        /// </summary>
        private bool isEditable;
        /// <summary>
        /// Chooses margins, padding and the size label's position in MeasureAndLayout. In
        /// CommentFile it also makes SetState hide the action button.
        /// </summary>
        private FilesView<FileT>.Mode mode;

        public event EventHandler<FileT> DeleteDocumentClicked;
        public event EventHandler<FileT> DownloadDocumentClicked;
        public event EventHandler<FileT> CancelDocumentDownloadClicked;

        public FileItemView(Context context)
            : base(context)
        {
        }

        public FileItemView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FileItemView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public FileItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public FileItemView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Written only by SetState. The action button's click handler reads it to choose the
        /// event.
        /// </summary>
        public Status CurrentStatus { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            // The small icon dimension becomes the action button's padding on every side, so its
            // touch area is larger than the image.
            var actionButtonPaddingInPx = GetDimensionInt(Resource.Dimension.icon_small);

            iconView = new ImageView(Context);
            AddView(iconView);

            // Middle ellipsizing keeps both the start and the end of the name visible when
            // MeasureAndLayout narrows the title.
            titleView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.Middle
            };
            titleView.SetSingleLine();
            titleView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            AddView(titleView);

            sizeView = new TextView(Context);
            sizeView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            sizeView.SetTextSize(ComplexUnitType.Sp, 12);
            sizeView.SetTextColor(GetColor(Resource.Color.textGrayNormal));
            AddView(sizeView);

            var deleteBtnPaddingHInPx = GetDimensionInt(Resource.Dimension.button_padding_noimg);
            var deleteBtnPaddingVInPx = GetDimensionInt(Resource.Dimension.button_padding_small_noimg);

            deleteButton = new Button(Context)
            {
                Text = Context.GetText(Resource.String.button_remove),
                Background = ViewUtil.GetRoundedBgDrawable(Resource.Color.red_light, ViewUtil.DpToPxInt(8))
            };
            // Zero minimums let the button size itself from its text plus the padding set next.
            deleteButton.SetMinWidth(0);
            deleteButton.SetMinHeight(0);
            deleteButton.SetMinimumWidth(0);
            deleteButton.SetMinimumHeight(0);
            ViewUtil.SetPadding(deleteButton, deleteBtnPaddingHInPx, deleteBtnPaddingVInPx);
            deleteButton.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            deleteButton.SetTextSize(ComplexUnitType.Sp, 14);
            deleteButton.SetTextColor(GetColor(Resource.Color.red_f44336));
            deleteButton.SetAllCaps(false);
            deleteButton.Click += (a, b) => { DeleteDocumentClicked?.Invoke(this, file); };
            AddView(deleteButton);

            actionButton = new ImageButton(Context);
            actionButton.SetMinimumWidth(0);
            actionButton.SetMinimumHeight(0);
            actionButton.SetPadding(actionButtonPaddingInPx, actionButtonPaddingInPx, actionButtonPaddingInPx, actionButtonPaddingInPx);
            actionButton.SetBackgroundResource(Resource.Drawable.clickable_bg);
            // Hidden until SetState shows it, so no space is reserved for it before a status is
            // set.
            ViewUtil.SetVisibility(actionButton, false);
            actionButton.Click += (a, b) =>
            {
                // Loaded raises nothing. In that state SetState has either hidden or disabled this
                // button.
                switch (CurrentStatus)
                {
                    case Status.NotLoaded:
                        DownloadDocumentClicked?.Invoke(this, file);
                        break;
                    case Status.Loading:
                        CancelDocumentDownloadClicked?.Invoke(this, file);
                        break;
                    case Status.Loaded:
                        break;
                }
            };
            AddView(actionButton);

            // A Max of 100 lets SetDownloadProgress map a 0 to 1 fraction to whole percent.
            progressBar = new ProgressBar(Context, null, Android.Resource.Attribute.ProgressBarStyleHorizontal)
            {
                Max = 100,
                ProgressDrawable = Resources.GetDrawable(Resource.Drawable.clickable_bg_rounded_light, null)
            };
            ViewUtil.SetVisibility(progressBar, false);
            AddView(progressBar);

            // Applies the Default title styling. SetMode must run before SetState for CommentFile
            // to hide the action button, because SetState checks the mode but SetMode does not
            // re-run SetState.
            SetMode(FilesView<FileT>.Mode.Default);
        }

        /// <summary>
        /// Called with needLayout false to measure and true to place children; the layout pass
        /// relies on sizes from the earlier measure pass. The height is built top-down in y:
        /// margin, the title row, the size label in Default mode, then padding.
        /// </summary>
        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            var margin = GetDimensionInt(mode == FilesView<FileT>.Mode.Default ? Resource.Dimension.margin_small_npi : Resource.Dimension.margin_actual);
            var padding = GetDimensionInt(mode == FilesView<FileT>.Mode.Default ? Resource.Dimension.padding_tiny : Resource.Dimension.padding_smaller);
            var smallMargin = GetDimensionInt(Resource.Dimension.margin_small);
            var tinyMargin = GetDimensionInt(Resource.Dimension.margin_small);
            var sizeSpacing = GetDimensionInt(Resource.Dimension.padding_extra_tiny);
            var gap = GetDimensionInt(Resource.Dimension.gap_extra_tiny);
            var progressBarHeight = GetDimensionInt(Resource.Dimension.progress_bar_height);

            var containerWidth = size.Width;
            var y = margin;

            if (!needLayout)
            {
                ViewUtil.Measure(iconView);

                if (ViewUtil.IsVisible(deleteButton))
                {
                    ViewUtil.Measure(deleteButton);
                }

                if (ViewUtil.IsVisible(actionButton))
                {
                    ViewUtil.Measure(actionButton);
                }
                ViewUtil.Measure(sizeView);
            }

            // startX and endX are the space kept on each side of the title. The left side holds
            // the offset, icon and gap. The right side holds the offset plus each visible button
            // with its gaps.
            var startX = InnerOffsetHorizontal + iconView.MeasuredWidth + smallMargin;
            var endX = InnerOffsetHorizontal;
            if (ViewUtil.IsVisible(deleteButton))
            {
                endX += smallMargin + deleteButton.MeasuredWidth;
            }
            if (ViewUtil.IsVisible(actionButton))
            {
                endX += smallMargin + actionButton.MeasuredWidth + tinyMargin;
            }
            // Example: width 400, startX 60 and endX 100 give a title width of 240. In CommentFile
            // the size label and its gap are subtracted as well, because the label sits beside the
            // title.
            var titleWidth = containerWidth - startX - endX;
            if (mode == FilesView<FileT>.Mode.CommentFile)
            {
                titleWidth -= gap + sizeView.MeasuredWidth;
            }

            if (!needLayout)
            {
                // The title is first measured at its natural width and re-measured to titleWidth
                // only when too wide. Short names keep their own width, so in CommentFile the size
                // label follows right after them.
                ViewUtil.Measure(titleView);
                if (titleView.MeasuredWidth > titleWidth)
                {
                    ViewUtil.Measure(titleView, titleWidth);
                }
            }

            // The row is as tall as the taller of icon and title. Icon, title and buttons are each
            // centred vertically in it.
            var titleH = Math.Max(iconView.MeasuredHeight, titleView.MeasuredHeight);

            if (needLayout)
            {
                ViewUtil.Layout(iconView, InnerOffsetHorizontal, y + (titleH - iconView.MeasuredHeight) / 2);
                // The title's left edge equals startX, since the icon starts at the left offset.
                ViewUtil.Layout(titleView, iconView.Right + smallMargin, y + (titleH - titleView.MeasuredHeight) / 2);

                if (ViewUtil.IsVisible(deleteButton))
                {
                    ViewUtil.Layout(deleteButton, containerWidth - deleteButton.MeasuredWidth - InnerOffsetHorizontal, y + (titleH - deleteButton.MeasuredHeight) / 2);
                }
                if (ViewUtil.IsVisible(actionButton))
                {
                    ViewUtil.Layout(actionButton, containerWidth - actionButton.MeasuredWidth - tinyMargin - InnerOffsetHorizontal, y + (titleH - actionButton.MeasuredHeight) / 2);
                }
            }

            y += titleH;

            if (mode == FilesView<FileT>.Mode.Default)
            {
                // This is the gap between the centred title's bottom and the row's bottom. The size
                // label is pulled up by it to sit under the title, not under the icon. Example:
                // row 40, title 30 pulls it up by 5.
                var titleHalfSpacing = (titleH - titleView.MeasuredHeight) / 2;
                if (needLayout)
                {
                    ViewUtil.Layout(sizeView, titleView.Left, y - titleHalfSpacing + sizeSpacing);
                }
                y += -titleHalfSpacing + sizeSpacing + sizeView.MeasuredHeight;
            }
            else
            {
                if (needLayout)
                {
                    // In CommentFile the size label is centred on the title line beside it and
                    // adds no height to the row.
                    ViewUtil.Layout(sizeView, titleView.Right + gap, titleView.Top + (titleView.MeasuredHeight - sizeView.MeasuredHeight) / 2);
                }
            }

            y += padding;

            // The bar spans the full width from x 0, ignoring the side offset. Its bottom is the
            // row's bottom, so it overlaps the bottom padding. In the measure pass its size is set
            // directly rather than measured.
            if (needLayout)
            {
                ViewUtil.Layout(progressBar, 0, y - progressBarHeight);
            }
            else
            {
                ViewUtil.SetMeasuredSize(progressBar, containerWidth, progressBarHeight);
            }

            return new Android.Util.Size(containerWidth, y);
        }

        /// <summary>
        /// The given status is applied first. SetDownloadProgress then sets the bar without
        /// animation, and a progress of 1 or more overrides that status with Loaded.
        /// </summary>
        public void SetData(FileT file, bool isEditable, Status status, float progress = 0)
        {
            this.file = file;
            this.isEditable = isEditable;
            iconView.SetImageResource(FileIconUtils.GetFileIconId(file.DisplayName));
            titleView.Text = file.DisplayName;
            sizeView.Text = FileSizeUtils.GetFileSize(file.Size);
            SetState(status);
            SetDownloadProgress(progress, false);
        }

        /// <summary>
        /// Changes only the title styling and the stored mode, then asks for a new layout. The
        /// action button's visibility is decided in SetState.
        /// </summary>
        public void SetMode(FilesView<FileT>.Mode mode)
        {
            this.mode = mode;

            if (mode == FilesView<FileT>.Mode.CommentFile)
            {
                titleView.SetTextSize(ComplexUnitType.Sp, 15);
                titleView.SetTextColor(GetColor(Resource.Color.textBlack));
            }
            else
            {
                titleView.SetTextSize(ComplexUnitType.Sp, 16);
                titleView.SetTextColor(GetColor(Resource.Color.textGrayDark));
            }

            RequestLayout();
        }

        /// <summary>
        /// Loading resets the bar to 0. Loaded shows the delete button when editable, otherwise a
        /// disabled action button with the downloaded icon. The bar shows only while Loading, and
        /// CommentFile hides the action button in every state.
        /// </summary>
        public void SetState(Status status)
        {
            CurrentStatus = status;

            switch (status)
            {
                case Status.NotLoaded:
                    ViewUtil.SetVisibility(deleteButton, false);
                    actionButton.SetImageResource(Resource.Drawable.ic_file_download);
                    actionButton.Enabled = true;
                    ViewUtil.SetVisibility(actionButton, true);
                    ViewUtil.SetVisibility(progressBar, false);
                    break;
                case Status.Loading:
                    ViewUtil.SetVisibility(deleteButton, false);
                    actionButton.SetImageResource(Resource.Drawable.ic_file_download_cancel);
                    actionButton.Enabled = true;
                    ViewUtil.SetVisibility(actionButton, true);
                    progressBar.SetProgress(0, false);
                    ViewUtil.SetVisibility(progressBar, true);
                    break;
                case Status.Loaded:
                    if (isEditable)
                    {
                        ViewUtil.SetVisibility(deleteButton, true);
                        ViewUtil.SetVisibility(actionButton, false);
                    }
                    else
                    {
                        ViewUtil.SetVisibility(deleteButton, false);
                        actionButton.SetImageResource(Resource.Drawable.ic_file_downloaded);
                        actionButton.Enabled = false;
                        ViewUtil.SetVisibility(actionButton, true);
                    }
                    ViewUtil.SetVisibility(progressBar, false);
                    break;
            }

            if (mode == FilesView<FileT>.Mode.CommentFile)
            {
                ViewUtil.SetVisibility(actionButton, false);
            }
        }

        /// <summary>
        /// progress is a fraction: 0.37 sets the bar to 37 of 100. At 1 or more the row first
        /// switches to Loaded, which hides the bar, and the bar is still set to 100.
        /// </summary>
        public void SetDownloadProgress(float progress, bool animate)
        {
            if (progress >= 1)
            {
                SetState(Status.Loaded);
            }

            progressBar.SetProgress((int)(progress * progressBar.Max), animate);
        }

        /// <summary>
        /// Progress can be reported off the UI thread, so the update is posted to the main looper.
        /// Each call creates its own Handler and runs later, so several reports may be queued.
        /// </summary>
        public void Report(double value)
        {
            new Handler(Context.MainLooper).Post(() => { SetDownloadProgress((float)value, true); });
        }
    }
}
