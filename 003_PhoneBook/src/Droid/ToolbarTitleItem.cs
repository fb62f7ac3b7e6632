using Android.Views;
using Android.Widget;
using System;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A toolbar title item, created only through the document or organizer factory methods, which
    /// fix CurrentMode. Title and subtitle are stored and pushed to the attached
    /// IToolbarTitleItemView's text views both when each is set and when a view is attached, so
    /// their order does not matter. The subtitle line is hidden whenever its text is empty.
    /// </summary>
    public class ToolbarTitleItem : ToolbarBaseItem
    {
        #region Subtypes

        public enum Mode
        {
            Document,
            Organizer
        }

        #endregion


        #region Publics

        public static ToolbarTitleItem CreateForDocument()
        {
            return new ToolbarTitleItem(Mode.Document);
        }

        public static ToolbarTitleItem CreateForOrganizer()
        {
            return new ToolbarTitleItem(Mode.Organizer);
        }

        public IToolbarTitleItemView TitleView
        {
            get => View as IToolbarTitleItemView;
            set
            {
                // The value must be an Android View, because the base View property holds a View;
                // anything else throws.
                if (!(value is View))
                {
                    throw new Exception("TitleView must be inherited from View");
                }
                View = value as View;
                // Text set before a view was attached is applied here.
                ApplyTitleIfPossible();
                ApplySubtitleIfPossible();
            }
        }

        public Mode CurrentMode { get; }

        public void SetTitle(string title)
        {
            this.title = title;
            ApplyTitleIfPossible();
        }

        public void SetSubtitle(string subtitle)
        {
            this.subtitle = subtitle;
            ApplySubtitleIfPossible();
        }

        #endregion


        #region Internals

        private string title;
        private string subtitle;

        /// <summary>
        /// These views are read through TitleView on each access, so they follow whichever view is
        /// attached.
        /// </summary>
        private TextView TitleTextView => TitleView?.TitleTextView;

        private TextView SubtitleTextView => TitleView?.SubtitleTextView;

        private ToolbarTitleItem(Mode mode)
        {
            CurrentMode = mode;
        }

        private void ApplyTitleIfPossible()
        {
            if (TitleTextView == null)
            {
                return;
            }
            TitleTextView.Text = title;
        }

        private void ApplySubtitleIfPossible()
        {
            if (SubtitleTextView == null)
            {
                return;
            }
            SubtitleTextView.Text = subtitle;
            // Null or empty subtitle text hides the subtitle view through ViewUtil.SetVisibility.
            ViewUtil.SetVisibility(SubtitleTextView, !string.IsNullOrEmpty(SubtitleTextView.Text));
        }

        #endregion
    }
}
