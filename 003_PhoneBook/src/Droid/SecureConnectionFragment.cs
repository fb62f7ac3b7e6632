/*
 * Builds the content of a modal that tells the user whether the connection is secure, based on
 * DataManager.IgnoreSslErrors. It can also show a suggestion card to switch transport. The card
 * appears only when the fragment was created with suggestAnotherConnection true and
 * DataManager.ConnectionType is Curl or Msspi. Its button dismisses the modal and raises the
 * matching event, leaving the actual switch to subscribers. SuggestionView is the card itself, a
 * custom view group that measures and positions an icon, a text and a button in one routine.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Modal that reports whether the current connection is secure and can offer switching between
    /// the Curl (OpenSSL) and Msspi (NortaVio) TLS transports.
    /// </summary>
    public class SecureConnectionFragment : BaseModalFragment
    {
        /// <summary>
        /// Bundle key for the fragment's only argument.
        /// </summary>
        private const string SuggestAnotherConnectionArgKey = "suggestAnotherConnection";

        /// <summary>
        /// Raised after the dialog is dismissed, when the user accepts the offer to move from
        /// OpenSSL to NortaVio TLS.
        /// </summary>
        public event EventHandler EnableNortaVioTlsClicked;
        /// <summary>
        /// Raised after the dialog is dismissed, when the user accepts the offer to move from
        /// NortaVio back to OpenSSL.
        /// </summary>
        public event EventHandler EnableOpenSslClicked;

        /// <summary>
        /// The flag goes into Arguments rather than a field, so Android keeps it when it recreates
        /// the fragment from saved state.
        /// </summary>
        public static SecureConnectionFragment NewInstance(bool suggestAnotherConnection)
        {
            var args = new Bundle();
            args.PutBoolean(SuggestAnotherConnectionArgKey, suggestAnotherConnection);
            var fr = new SecureConnectionFragment
            {
                Arguments = args,
            };
            return fr;
        }


        bool SuggestAnotherConnection
        {
            get
            {
                // Missing Arguments, or a missing key, reads as false and hides the suggestion.
                return Arguments?.GetBoolean(SuggestAnotherConnectionArgKey) ?? false;
            }
        }

        DataManager dataManager
        {
            get
            {
                return DataManager.Instance;
            }
        }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var root = inflater.Inflate(Resource.Layout.fr_secure_connect, null);
            var suggestionView = root.FindViewById<SuggestionView>(Resource.Id.fr_secure_connect_suggestion);
            var suggestionSeparator = root.FindViewById<Space>(Resource.Id.fr_secure_connect_suggestion_separator);
            var titleView = root.FindViewById<TextView>(Resource.Id.fr_secure_connect_title);
            var iconView = root.FindViewById<ImageView>(Resource.Id.fr_secure_connect_icon);
            var descriptionView = root.FindViewById<TextView>(Resource.Id.fr_secure_connect_description);
			// IgnoreSslErrors true selects the unsafe title, icon and description, and false
			// selects the secure variants.
			if (dataManager.IgnoreSslErrors)
            {
				titleView.Text = GetString(Resource.String.Connect_Secure_Title_Unsafe_connection);
				iconView.SetImageResource(Resource.Drawable.connect_unsafe);
				descriptionView.Text = GetString(Resource.String.Connect_Secure_Description_Unsafe_connection);
			}
            else
            {
				titleView.Text = GetString(Resource.String.Connect_Secure_Title);
				iconView.SetImageResource(Resource.Drawable.connect_safe);
				descriptionView.Text = GetString(Resource.String.Connect_Secure_Description);
			}
            var connectionType = DataManager.ConnectionType;
            // Connection types other than these two get no suggestion, even when
            // SuggestAnotherConnection is true.
            var isOpenSSL = connectionType == ConnectionType.Curl;
            var isSsPi = connectionType == ConnectionType.Msspi;
            if (SuggestAnotherConnection && (isOpenSSL || isSsPi))
            {
                suggestionView.Text = isOpenSSL
                    ? "Доступно защищенное соединение с использованием сертифицированного СКЗИ КриптоПро CSP."
                    : "В настоящее время используется СКЗИ КриптоПро CSP.";
                suggestionView.ActionTitle = isOpenSSL ? "Подключить" : "Перейти на OpenSSL";
                suggestionView.ActionClickHandler = () =>
                {
                    // Dismissing before invoking means subscribers act with the modal already
                    // closing. isOpenSSL is captured from this call, so the button targets the
                    // connection type seen when the content was built.
                    Dismiss();
                    if (isOpenSSL)
                    {
                        EnableNortaVioTlsClicked?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        EnableOpenSslClicked?.Invoke(this, EventArgs.Empty);
                    }
                };
                // Either the suggestion card or the spacer is visible, never both.
                ViewUtil.SetVisibility(suggestionView, true);
                ViewUtil.SetVisibility(suggestionSeparator, false);
            }
            else
            {
                ViewUtil.SetVisibility(suggestionView, false);
                ViewUtil.SetVisibility(suggestionSeparator, true);
            }

            return root;
        }

        /// <summary>
        /// A card laid out by hand: the icon at the top left, the text to its right, and the button
        /// across the full inner width below them.
        /// </summary>
        public class SuggestionView : BaseViewGroup
        {
            /// <summary>
            /// Child views created in Initialize and read by MeasureAndLayout.
            /// </summary>
            private ImageView? imageView;
            private TextView textView;
            private Button button;

            public SuggestionView(Context context) : base(context)
            {
            }

            public SuggestionView(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public SuggestionView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
            {
            }

            public SuggestionView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
            {
            }

            protected SuggestionView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Text and ActionTitle pass straight through to the child views, so Initialize must
            /// have created them first.
            /// </summary>
            public string Text
            {
                get
                {
                    return textView.Text;
                }
                set
                {
                    textView.Text = value;
                }
            }

            public string ActionTitle
            {
                get
                {
                    return button.Text;
                }
                set
                {
                    button.Text = value;
                }
            }

            public Action ActionClickHandler { get; set; }

            /// <summary>
            /// Builds a rounded background filled with secondaryColor1 and adds the three children.
            /// The button only forwards clicks to ActionClickHandler, so a handler set later still
            /// takes effect.
            /// </summary>
            protected override void Initialize()
            {
                base.Initialize();

                var backgroundDrawable = new GradientDrawable();
                backgroundDrawable.SetColor((int)GetColor(Resource.Color.secondaryColor1));
                backgroundDrawable.SetCornerRadius(GetDimension(Resource.Dimension.material_margin_normal));
                Background = backgroundDrawable;

                imageView = new ImageView(Context);
                imageView.SetImageResource(Resource.Drawable.ic_SuggestionIcon);
                AddView(imageView);

                textView = new TextView(Context);
                textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
                textView.SetTextSize(ComplexUnitType.Sp, 15);
                textView.SetTextColor(GetColor(Resource.Color.primaryTextColor));
                AddView(textView);

                var btnContext = new ContextThemeWrapper(Context, Resource.Style.BorderlessButtonStyle);
                button = new Button(btnContext, null, Resource.Style.BorderlessButtonStyle)
                {
					TextAlignment = TextAlignment.Center,
				};
                button.Click += (s, e) =>
                {
                    ActionClickHandler?.Invoke();
                };
                AddView(button);
            }

            /// <summary>
            /// One routine serves both passes. With needLayout false it measures the children; with
            /// true it places them using the sizes from the last measure, so a layout pass must
            /// follow a measure pass. Example with sideMargin 16, rootMargin 8, titleMargin 4, a
            /// 24x24 icon, a 40-high text and a 36-high button: textViewX is 16+24+8 = 48. Height
            /// is 16+max(24,40)+4 = 60 before the button and 60+36+16 = 112 at the end.
            /// </summary>
            protected override Size MeasureAndLayout(Size size, bool needLayout)
            {
                var sideMargin = GetDimensionInt(Resource.Dimension.material_margin_small);
                var rootMargin = GetDimensionInt(Resource.Dimension.material_margin_tiny);
                var titleMargin = GetDimensionInt(Resource.Dimension.material_margin_micro);

                var width = size.Width;
                var height = sideMargin;

                // Icon
                if (needLayout)
                {
                    ViewUtil.Layout(imageView, sideMargin, height);
                }
                else
                {
                    ViewUtil.Measure(imageView);
                }
                // x = side margin + icon size (exactly) + margin
                var textViewX = sideMargin + imageView.MeasuredWidth + rootMargin;

                // TextView
                if (needLayout)
                {
                    ViewUtil.Layout(textView, textViewX, height);
                }
                else
                {
                    // The text gets the width left after the icon column and the right side
                    // margin.
                    ViewUtil.Measure(textView, width - textViewX - sideMargin);
                }

                height += Math.Max(imageView.MeasuredHeight, textView.MeasuredHeight) + titleMargin;
                if (needLayout)
                {
                    ViewUtil.Layout(button, sideMargin, height);
                }
                else
                {
                    // The button spans the width between both side margins.
                    ViewUtil.Measure(button, width - sideMargin * 2);
                }
                height += button.MeasuredHeight + sideMargin;

                return new Size(size.Width, height);
            }
        }

    }
}
