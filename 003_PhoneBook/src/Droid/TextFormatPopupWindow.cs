using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.Utility;
using System;
using System.Linq;
using Object = Java.Lang.Object;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A popup for choosing text scale from a fixed list of eleven factors. The reduce, reset and
    /// increase buttons move an index into that list. After each move, UpdateUI enables the buttons
    /// and sets the percentage label, and the new value is reported and raised through
    /// ScaleChanged. The Scale setter and Reset change the value only in the code, without
    /// reporting or raising the event.
    /// </summary>
    public class TextFormatPopupWindow : PopupWindow
    {
        #region Publics

        public event EventHandler<float> ScaleChanged;

        /// <summary>
        /// Index 3 in scaleValues is 1.0, so the default scale shows as "100%".
        /// </summary>
        private const int DefaultScaleIndex = 3;

        public float Scale
        {
            get => scaleValues[currentScaleIndex];
            set
            {
                // Only exact members of the list are accepted; any other float, such as 1.1, is
                // ignored and the current scale stays.
                if (scaleValues.Contains(value))
                {
                    currentScaleIndex = scaleValues.ToList().IndexOf(value);
                    UpdateUI();
                }
            }
        }

        public TextFormatPopupWindow(Context context) : base(context)
        {
            SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
            Focusable = true;
            ContentView = LayoutInflater.From(context).Inflate(Resource.Layout.popup_text_format, null);

            reduceButton = ContentView.FindViewById<Button>(Resource.Id.popupTextFormatReduce);
            reduceButton.Text = "A";
            reduceButton.Click += (a, b) =>
            {
                // UpdateUI disables the reduce button at index 0 and the increase button at the
                // last index, which keeps the index in 0..10.
                this.currentScaleIndex--;
                this.UpdateUI();
                // The report is made after UpdateUI, so the percent text it sends is the new size.
                // For example, one reduce step from the default sends "85%".
                reporter.ReportEvent("Уменьшили шрифт", "Размер", this.percentButton.Text);
                this.OnScaleChanged();
            };

            percentButton = ContentView.FindViewById<Button>(Resource.Id.popupTextFormatReset);
            percentButton.Click += (a, b) =>
            {
                this.currentScaleIndex = DefaultScaleIndex;
                this.UpdateUI();
                reporter.ReportEvent("Сбросили шрифт", "Размер", this.percentButton.Text);
                this.OnScaleChanged();
            };

            increaseButton = ContentView.FindViewById<Button>(Resource.Id.popupTextFormatIncrease);
            increaseButton.Text = "A";
            increaseButton.Click += (a, b) =>
            {
                this.currentScaleIndex++;
                this.UpdateUI();
                reporter.ReportEvent("Увеличили шрифт", "Размер", this.percentButton.Text);
                this.OnScaleChanged();
            };

            UpdateUI();
        }


        public void Reset()
        {
            currentScaleIndex = DefaultScaleIndex;
            UpdateUI();
        }

        #endregion


        #region Internals

        private readonly Button reduceButton;
        private readonly Button percentButton;
        private readonly Button increaseButton;

        private readonly float[] scaleValues = new float[] { 0.5f, 0.75f, 0.85f, 1.0f, 1.15f, 1.25f, 1.5f, 1.75f, 2, 2.5f, 3 };
        private int currentScaleIndex = DefaultScaleIndex;
        private readonly DelayedReporter reporter = new DelayedReporter();

        private void UpdateUI()
        {
            reduceButton.Enabled = currentScaleIndex > 0;
            percentButton.Enabled = currentScaleIndex != DefaultScaleIndex;
            increaseButton.Enabled = currentScaleIndex < scaleValues.Length - 1;
            // The label is the factor times 100 with the fraction cut off, so 0.75 shows as "75%".
            percentButton.Text = $"{(int)(Scale * 100)}%";
        }

        void OnScaleChanged()
        {
            ScaleChanged?.Invoke(this, Scale);
        }

        #endregion
    }
}
