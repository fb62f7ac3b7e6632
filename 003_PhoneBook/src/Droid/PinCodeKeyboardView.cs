/*
 * Builds a numeric PIN keypad entirely in code: ten digit buttons, a text button and an image
 * button are laid out in a TableLayout of four rows and three columns, and each tap becomes one of
 * this view's events. Every constructor runs the same setup. It creates all buttons, applies the
 * initial None states, then places the buttons into rows with Space views between columns. After
 * setup, the two state properties are the only way to change the extra buttons, and each setter
 * redraws its button only when the value really changes.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class PinCodeKeyboardView : RelativeLayout
    {
        /// <summary>
        /// Raised with the digit 0–9 of the tapped key; each digit button captures its own number
        /// when it is created.
        /// </summary>
        public event EventHandler<int> NumberClicked;

        /// <summary>
        /// Raised only when the text button is tapped while its state is Delete.
        /// </summary>
        public event EventHandler DeleteButtonClicked;

        /// <summary>
        /// Raised only when the text button is tapped while its state is Cancel.
        /// </summary>
        public event EventHandler CancelButtonClicked;

        /// <summary>
        /// Raised on any tap of the image button; its state is not checked when the event is
        /// raised.
        /// </summary>
        public event EventHandler BiometryButtonClicked;

        /// <summary>
        /// Keys per row. Create divides the 12 children by it to get 4 rows, so the child count has
        /// to stay a multiple of it.
        /// </summary>
        public const int ColumnsNumber = 3;

        private TableLayout tableLayout;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button button5;
        private Button button6;
        private Button button7;
        private Button button8;
        private Button button9;
        private Button button0;
        private Button additionalButton;
        private ImageButton biometryButton;

        /// <summary>
        /// Backing fields are set to None in Create before the buttons exist, so the first Update
        /// calls in InitKeys draw the None look.
        /// </summary>
        private AdditionalButtonState additionalButtonState;
        private BiometryButtonState biometryButtonState;

        /// <summary>
        /// Setting the same value again is ignored and nothing is redrawn; a new value is stored
        /// before UpdateAdditionalButton reads it.
        /// </summary>
        public AdditionalButtonState CurrentAdditionalButtonState
        {
            get
            {
                return additionalButtonState;
            }
            set
            {
                if (additionalButtonState == value)
                {
                    return;
                }
                additionalButtonState = value;
                UpdateAdditionalButton();
            }
        }

        /// <summary>
        /// Same rule as the other state property: an unchanged value skips the redraw, and a new
        /// one is stored before UpdateBiometryButton reads it.
        /// </summary>
        public BiometryButtonState CurrentBiometryButtonState
        {
            get
            {
                return biometryButtonState;
            }
            set
            {
                if (biometryButtonState == value)
                {
                    return;
                }
                biometryButtonState = value;
                UpdateBiometryButton();
            }
        }

        /// <summary>
        /// Side length of every square key, read from resources on each access.
        /// </summary>
        private int KeyWidthHeight
        {
            get
            {
                return GetDimension(Resource.Dimension.pin_code_keyboard_key_width_height);
            }
        }

        /// <summary>
        /// Top padding added to every row except the first.
        /// </summary>
        private int WhitespaceVertical
        {
            get
            {
                return GetDimension(Resource.Dimension.pin_code_keyboard_view_whitespace_vertical);
            }
        }

        /// <summary>
        /// Width of the Space inserted between neighbouring keys in a row.
        /// </summary>
        private int WhitespaceHorizontal
        {
            get
            {
                return GetDimension(Resource.Dimension.pin_code_keyboard_view_whitespace_horizontal);
            }
        }

        /// <summary>
        /// Every constructor, including the one taking a JNI handle, ends in Create, so the keypad
        /// is built however the view is created.
        /// </summary>
        public PinCodeKeyboardView(Context context) : base(context)
        {
            Create();
        }

        public PinCodeKeyboardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Create();
        }

        public PinCodeKeyboardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Create();
        }

        public PinCodeKeyboardView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Create();
        }

        public PinCodeKeyboardView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Create();
        }

        /// <summary>
        /// Order matters: the table has to be added and the keys created before the loop below
        /// reads the button fields, which stay null until InitKeys runs.
        /// </summary>
        private void Create()
        {
            SetGravity(GravityFlags.Center);
            additionalButtonState = AdditionalButtonState.None;
            biometryButtonState = BiometryButtonState.None;

            InitTableLayout();
            InitKeys();

            // Row-major order sets the keypad: 1-2-3, 4-5-6, 7-8-9, then the text button, 0 and
            // the image button on the bottom row.
            var children = new View[]
            {
                button1, button2, button3, button4,
                button5, button6, button7, button8, button9,
                additionalButton, button0, biometryButton
            };
            // 12 children / 3 columns = 4 rows; integer division would drop any remainder.
            var rows = children.Length / PinCodeKeyboardView.ColumnsNumber;
            for (var r = 0; r < rows; r++)
            {
                var isTop = r == 0;

                var tableRow = new TableRow(Context)
                {
                    LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                };
                // The vertical gap goes above each row except the first, so no space comes before
                // the top row.
                tableRow.SetPadding(0, isTop ? 0 : WhitespaceVertical, 0, 0);
                tableRow.SetGravity(GravityFlags.CenterVertical);

                var whitespaceCountAdded = 0;
                for (var c = 0; c < ColumnsNumber; c++)
                {
                    var isLeft = c == 0;

                    // Row-major index: for example, r = 2 and c = 1 give 2*3+1 = 7, which is
                    // button8.
                    var index = r * ColumnsNumber + c;
                    var child = children[index];
                    // Each key gets a fixed square of KeyWidthHeight on both sides, whatever its
                    // content.
                    var layoutParams = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                    {
                        Width = KeyWidthHeight,
                        Height = KeyWidthHeight
                    };
                    child.LayoutParameters = layoutParams;

                    // A Space is placed before every key except the leftmost, so a row holds key,
                    // space, key, space, key.
                    if (!isLeft)
                    {
                        var space = new Space(Context)
                        {
                            LayoutParameters = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                            {
                                Width = WhitespaceHorizontal,
                                Height = 0
                            }
                        };
                        // Insert positions count the spacers already added. For c = 1 the space
                        // goes to 1 and the key to 2; for c = 2 the space goes to 3 and the key to
                        // 4.
                        tableRow.AddView(space, c + whitespaceCountAdded);
                        whitespaceCountAdded++;
                    }
                    tableRow.AddView(child, c + whitespaceCountAdded);
                }

                tableLayout.AddView(tableRow, r);
            }
        }

        /// <summary>
        /// Returns early if the button has not been created yet. Invisible rather than Gone keeps
        /// the bottom-left cell taken, so 0 stays in the middle column.
        /// </summary>
        private void UpdateAdditionalButton()
        {
            if (additionalButton is null)
            {
                return;
            }
            // None also clears the text; Cancel and Delete take their labels from string
            // resources.
            switch (additionalButtonState)
            {
                case AdditionalButtonState.None:
                    additionalButton.Visibility = ViewStates.Invisible;
                    additionalButton.Text = string.Empty;
                    break;
                case AdditionalButtonState.Cancel:
                    additionalButton.Visibility = ViewStates.Visible;
                    additionalButton.Text = Context.GetText(Resource.String.general_cancel);
                    break;
                case AdditionalButtonState.Delete:
                    additionalButton.Visibility = ViewStates.Visible;
                    additionalButton.Text = Context.GetText(Resource.String.general_delete);
                    break;
            }
        }

        /// <summary>
        /// Same pattern: None hides the button but keeps its cell and removes the image, while
        /// Fingerprint shows the fingerprint drawable.
        /// </summary>
        private void UpdateBiometryButton()
        {
            if (biometryButton is null)
            {
                return;
            }
            switch (biometryButtonState)
            {
                case BiometryButtonState.None:
                    biometryButton.Visibility = ViewStates.Invisible;
                    biometryButton.SetImageDrawable(null);
                    break;
                case BiometryButtonState.Fingerprint:
                    biometryButton.Visibility = ViewStates.Visible;
                    biometryButton.SetImageResource(Resource.Drawable.pin_code_fingerprint_icon);
                    break;
            }
        }

        private void InitTableLayout()
        {
            // ShrinkAllColumns lets the columns shrink when the fixed key sizes and spacers are
            // wider than the space available.
            tableLayout = new TableLayout(Context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent),
                ShrinkAllColumns = true
            };
            AddView(tableLayout);
        }

        /// <summary>
        /// Each Update call right after creation applies the state already stored in the field,
        /// since the property setters would skip an unchanged value.
        /// </summary>
        private void InitKeys()
        {
            button0 = GetNumberButton(0);
            button1 = GetNumberButton(1);
            button2 = GetNumberButton(2);
            button3 = GetNumberButton(3);
            button4 = GetNumberButton(4);
            button5 = GetNumberButton(5);
            button6 = GetNumberButton(6);
            button7 = GetNumberButton(7);
            button8 = GetNumberButton(8);
            button9 = GetNumberButton(9);

            additionalButton = GetAdditionalButton();
            UpdateAdditionalButton();

            biometryButton = GetBiometryButton();
            UpdateBiometryButton();
        }

        /// <summary>
        /// Digit keys share text size (in pixels), text colour list and background. The click
        /// lambda captures number, so each key raises NumberClicked with its own digit.
        /// </summary>
        private Button GetNumberButton(int number)
        {
            var button = new Button(Context)
            {
                Text = number.ToString(),
            };
            button.SetTextSize(Android.Util.ComplexUnitType.Px, GetDimension(Resource.Dimension.pin_code_keyboard_view_key_text_size));
            button.SetTextColor(GetColorStateList(Resource.Drawable.pin_code_keyboard_view_key_text));
            button.SetBackgroundResource(Resource.Drawable.pin_code_keyboard_key_background);
            button.Click += (_, __) => NumberClicked?.Invoke(this, number);
            return button;
        }

        /// <summary>
        /// Plain text button with no caps, no padding and a transparent background. What a tap
        /// raises depends on CurrentAdditionalButtonState at click time; in None it raises nothing.
        /// </summary>
        private Button GetAdditionalButton()
        {
            var button = new Button(Context);
            button.SetAllCaps(false);
            button.SetTextSize(Android.Util.ComplexUnitType.Px, GetDimension(Resource.Dimension.pin_code_keyboard_view_additional_button_text_size));
            button.SetTextColor(GetColorStateList(Resource.Drawable.pin_code_keyboard_view_additional_button_text));
            button.SetPadding(0, 0, 0, 0);
            button.SetBackgroundResource(Android.Resource.Color.Transparent);
            button.Click += (_, __) =>
                {
                    switch (CurrentAdditionalButtonState)
                    {
                        case AdditionalButtonState.Cancel:
                            CancelButtonClicked?.Invoke(this, EventArgs.Empty);
                            break;
                        case AdditionalButtonState.Delete:
                            DeleteButtonClicked?.Invoke(this, EventArgs.Empty);
                            break;
                    }
                };
            return button;
        }

        /// <summary>
        /// Icon-only button with a transparent background and no padding; UpdateBiometryButton
        /// supplies its image.
        /// </summary>
        private ImageButton GetBiometryButton()
        {
            var button = new ImageButton(Context);
            button.SetPadding(0, 0, 0, 0);
            button.SetBackgroundResource(Android.Resource.Color.Transparent);
            button.Click += (_, __) => BiometryButtonClicked?.Invoke(this, EventArgs.Empty);
            return button;
        }

        /// <summary>
        /// Looks up a colour state list for the given resource id through ContextCompat.
        /// </summary>
        private ColorStateList GetColorStateList(int resId)
        {
            return ContextCompat.GetColorStateList(Context, resId);
        }

        /// <summary>
        /// Reads a dimension resource as an int; the callers use it as a pixel size.
        /// </summary>
        private int GetDimension(int resId)
        {
            return Context.Resources.GetDimensionInt(resId);
        }

        /// <summary>
        /// Modes of the bottom-left key: hidden, Cancel or Delete.
        /// </summary>
        public enum AdditionalButtonState
        {
            None,
            Cancel,
            Delete
        }

        /// <summary>
        /// Modes of the bottom-right key: hidden or the fingerprint icon.
        /// </summary>
        public enum BiometryButtonState
        {
            None,
            Fingerprint
        }
    }
}
