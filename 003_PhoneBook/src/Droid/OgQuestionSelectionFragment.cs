/*
 * Shows a modal list of OgQuestion items as radio rows, and pressing the action button raises
 * QuestionSelected with the chosen question while Cancel dismisses the dialog. The fragment keeps
 * its own copy of the questions and the selected index, so SetData works before and after the
 * adapter and views exist. The adapter owns the selection during use and reports each change back,
 * which enables or disables the action button. An index outside the list, or a negative one, means
 * no selection.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;

namespace PhoneBook.Droid
{
    public class OgQuestionSelectionFragment : BaseModalFragment
    {
        private readonly List<OgQuestion> ogQuestions = new List<OgQuestion>();
        /// <summary>
        /// Mirror of the adapter's selection; null means nothing is chosen and the action button is
        /// disabled.
        /// </summary>
        private int? selectedIndex;
        private RadioAdapter adapter;
        private Button cancelButton;
        private ImageButton helpButton;
        private RecyclerView recyclerView;
        private Button actionButton;

        public static OgQuestionSelectionFragment NewInstance() => new OgQuestionSelectionFragment();

        protected override bool IsBottomSheet => false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The adapter is built once per instance and filled from the fields SetData may have
            // set earlier.
            if (adapter == null)
            {
                adapter = new RadioAdapter();
                adapter.SetData(ogQuestions, selectedIndex);
                adapter.SelectedItemChanged += (a, b) =>
                {
                    // The adapter's index is copied here so the button state and a later SetData
                    // call start from the current choice.
                    selectedIndex = adapter.SelectedIndex;
                    UpdateActionButton();
                };
            }
        }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            // Inflated with no parent; the base class places the returned view in the dialog.
            View result = inflater.Inflate(Resource.Layout.fragment_og_question_selection, null, false);

            cancelButton = result.FindViewById<Button>(Resource.Id.cancelButton);
            cancelButton.Text = GetText(Resource.String.cancel);
            cancelButton.Click += (a, b) => Dismiss();

            helpButton = result.FindViewById<ImageButton>(Resource.Id.helpButton);
            helpButton.Click += (a, b) =>
            {
                var window = new MessagePopoverWindow(Context);
                window.SetMessage(GetText(Resource.String.ogQuestionSelectionMessage));
                // The help text opens in a popover anchored below the help button.
                window.ShowAsDropDown(helpButton, 0, 0, GravityFlags.Bottom);
            };

            recyclerView = result.FindViewById<RecyclerView>(Resource.Id.recyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.SetAdapter(adapter);

            actionButton = result.FindViewById<Button>(Resource.Id.actionButton);
            actionButton.Click += (a, b) =>
            {
                // The event fires only when a row is chosen, and this handler does not dismiss the
                // dialog.
                if (adapter.SelectedIndex != null)
                    QuestionSelected?.Invoke(this, adapter.SelectedQuestion);
            };

            return result;
        }

        public override void SetupDialog(Dialog dialog, int style)
        {
            base.SetupDialog(dialog, style);

            // Sets the action button's enabled state once the dialog is set up.
            UpdateActionButton();
        }

        public void SetData(IEnumerable<OgQuestion> ogQuestions, int? selectedIndex = default)
        {
            this.ogQuestions.Clear();
            this.ogQuestions.AddRange(ogQuestions ?? Array.Empty<OgQuestion>());
            // Comparisons with a null index are false, so null stays null; with three questions, 1
            // is kept while 3 or -1 become null.
            this.selectedIndex = (selectedIndex >= 0 && selectedIndex < this.ogQuestions.Count)
                ? selectedIndex
                : default(int?);

            if (adapter != null)
                adapter.SetData(this.ogQuestions, this.selectedIndex);

            // The button exists only after the content view has been created, so it is updated
            // only then.
            if (UiCreated)
                UpdateActionButton();
        }

        private void UpdateActionButton()
        {
            actionButton.Enabled = selectedIndex != null;
        }

        public event EventHandler<OgQuestion> QuestionSelected;

        /// <summary>
        /// Holds its own copy of the questions and the selected index and rebinds rows as the
        /// selection moves.
        /// </summary>
        private class RadioAdapter : RecyclerView.Adapter
        {
            private readonly List<OgQuestion> questions = new List<OgQuestion>();

            public int? SelectedIndex { get; private set; }

            /// <summary>
            /// Returns null when nothing is selected.
            /// </summary>
            public OgQuestion SelectedQuestion => SelectedIndex != null ? questions[SelectedIndex.Value] : null;

            public override int ItemCount => questions.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var itemView = new RadioItemView(parent.Context)
                {
                    InnerOffsetHorizontal = parent.Context.Resources.GetDimensionInt(Resource.Dimension.offsetHalf),
                };

                itemView.Click += (a, b) =>
                {
                    int? previousSelectedIndex = SelectedIndex;
                    // The row finds its index by the question it shows, so the first equal entry
                    // in the list is taken.
                    int currentIndex = questions.IndexOf(itemView.Question);
                    SelectedIndex = currentIndex;

                    // The previously selected row is rebound so its radio image turns off; the
                    // payload is passed without a payload-aware bind override, so the full rebind
                    // runs.
                    if (previousSelectedIndex != null)
                        NotifyItemChanged(previousSelectedIndex.Value, bool.FalseString);

                    NotifyItemChanged(currentIndex);

                    SelectedItemChanged?.Invoke(this, currentIndex);
                };

                return new BaseViewHolder<RadioItemView>(itemView);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var question = questions[position];
                var itemView = (holder as BaseViewHolder<RadioItemView>).ItemView;

                // The bound row shows the "on" image only at the selected position.
                itemView.SetData(question, position == SelectedIndex);
            }

            public void SetData(IEnumerable<OgQuestion> questions, int? selectedIndex)
            {
                this.questions.Clear();
                this.questions.AddRange(questions ?? Array.Empty<OgQuestion>());
                // The same range check as the fragment's SetData, so an out-of-range index gives
                // no selection here either.
                SelectedIndex = (selectedIndex >= 0 && selectedIndex < this.questions.Count)
                    ? selectedIndex
                    : default(int?);

                NotifyDataSetChanged();
            }

            public event EventHandler<int> SelectedItemChanged;
        }

        /// <summary>
        /// A row with the question text on the left and a radio image on the right edge.
        /// </summary>
        private class RadioItemView : BaseViewGroup
        {
            private const int selectedRadioImage = Resource.Drawable.radioOn;
            private const int unselectedRadioImage = Resource.Drawable.radioOff;

            private TextView textView;
            private ImageView radioView;

            public RadioItemView(Context context) : base(context)
            {
            }

            public RadioItemView(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public RadioItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
            {
            }

            public RadioItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
            {
            }

            protected RadioItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public OgQuestion Question { get; private set; }

            protected override void Initialize()
            {
                base.Initialize();

                textView = new TextView(Context);
                textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                textView.SetTextColor(GetColor(Resource.Color.mainTextColor));
                textView.SetTextSize(ComplexUnitType.Sp, 15f);
                AddView(textView);

                radioView = new ImageView(Context);
                AddView(radioView);
            }

            /// <summary>
            /// Runs as two passes: with needLayout false it measures the children, with true it
            /// places them; both return the same height.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                int width = size.Width;
                int y = GetDimensionInt(Resource.Dimension.offsetMedium);

                if (needLayout)
                {
                    textView.Layout(InnerOffsetHorizontal, y);
                    radioView.Layout(width - InnerOffsetHorizontal - radioView.MeasuredWidth, y);
                }
                else
                {
                    radioView.Measure();
                    // The text gets what remains after both side offsets, a small gap and the
                    // image: with width 400, offsets 16, gap 4 and image 24, it is 400 - 16 - 4 -
                    // 24 - 16 = 340.
                    int textViewWidth = width - InnerOffsetHorizontal - GetDimensionInt(Resource.Dimension.offsetExtraSmall) -
                        radioView.MeasuredWidth - InnerOffsetHorizontal;
                    textView.Measure(textViewWidth);
                }

                // Height is the top offset plus the taller of text and image plus a small bottom
                // offset.
                y += Math.Max(textView.MeasuredHeight, radioView.MeasuredHeight) + GetDimensionInt(Resource.Dimension.offsetSmall);

                return new Size(width, y);
            }

            public void SetData(OgQuestion question, bool selected)
            {
                Question = question;

                // A selected row is made unclickable, so tapping it again raises no selection
                // change.
                Clickable = !selected;
                // The label reads as the question number, a dot, then its theme name.
                textView.Text = $"{question.Number}. {question.Theme.Name}";
                radioView.SetImageResource(selected ? selectedRadioImage : unselectedRadioImage);
            }
        }
    }
}
