/*
 * Builds in code a message dialog with an image, a centred title and message, and one or two
 * buttons that call actions supplied by the caller. Content comes only through the constructors
 * into readonly fields, not through Arguments. RetainInstance keeps the same instance, and with it
 * these fields, across configuration changes. OnCreateDialog lays the views out in a vertical
 * LinearLayout and hands it to an AlertDialog, and SetupDialog gives the window a rounded
 * background.
 */
using System;
using Android.App;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;

using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace PhoneBook.Droid
{
    public class IllustratedMessageDialogFragment : DialogFragment
    {
        readonly int imageResId;
        readonly string title;
        readonly string message;
        readonly string positiveBtn;
        readonly string negativeBtn;
        readonly Action positiveAction;
        readonly Action negativeAction;
        
        
        public IllustratedMessageDialogFragment() : base()
        {
            RetainInstance = true;
        }

        /// <summary>
        /// Two-button form. An empty or null negativeBtn still produces one button, because
        /// OnCreateDialog skips the negative button in that case.
        /// </summary>
        public IllustratedMessageDialogFragment(int imageResId, string title, string message, string positiveBtn, string negativeBtn, Action positiveAction, Action negativeAction) : this()
        {
            this.imageResId = imageResId;
            this.title = title;
            this.message = message;
            this.positiveBtn = positiveBtn;
            this.negativeBtn = negativeBtn;
            this.positiveAction = positiveAction;
            this.negativeAction = negativeAction;
        }

        /// <summary>
        /// One-button form: negativeBtn and negativeAction stay null, so no negative button is
        /// added.
        /// </summary>
        public IllustratedMessageDialogFragment(int imageResId, string title, string message, string positiveBtn, Action positiveAction) : this()
        {
            this.imageResId = imageResId;
            this.title = title;
            this.message = message;
            this.positiveBtn = positiveBtn;
            this.positiveAction = positiveAction;
        }

        
        
        
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // 16 dp is converted to pixels once and used as padding on all four sides.
            var contentPadding = ViewUtil.DpToPxInt(16);

            var container = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            container.SetGravity(GravityFlags.Center);
            container.SetPadding(contentPadding, contentPadding, contentPadding, contentPadding);

            var imageView = new ImageView(Context);
            imageView.SetImageResource(imageResId);
            container.AddView(imageView);

            var titleTextView = new TextView(Context);
            titleTextView.Text = title;
            titleTextView.TextAlignment = TextAlignment.Center;
            // The title and the message each get an 8 dp top margin that separates them from the
            // view above.
            titleTextView.LayoutParameters = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            {
                TopMargin = ViewUtil.DpToPxInt(8)
            };
            titleTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 20);
            titleTextView.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            titleTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.cl_normal_text));
            container.AddView(titleTextView);

            var messageTextView = new TextView(Context);
            messageTextView.Text = message;
            messageTextView.TextAlignment = TextAlignment.Center;
            messageTextView.LayoutParameters = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            {
                TopMargin = ViewUtil.DpToPxInt(8)
            };
            messageTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            messageTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            messageTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.cl_normal_text));
            container.AddView(messageTextView);

            var builder = new AlertDialog.Builder(Context);

            // The positive button is set unconditionally; only the negative one is checked for
            // empty text.
            builder.SetPositiveButton(positiveBtn, OnPositiveButtonClicked);

            if (!string.IsNullOrEmpty(negativeBtn))
            {
                builder.SetNegativeButton(negativeBtn, OnNegativeButtonClicked);
            }


            var dialog = builder.Create();
            dialog.SetView(container);
            dialog.Window.Callback = new UserInteractionWindowCallback(dialog.Window.Callback);


            return dialog;
        }

        public override void SetupDialog(Dialog dialog, int style)
        {
            var shape = new GradientDrawable();
            shape.SetColor((int)ViewUtil.GetColor(Resource.Color.cl_dialog_background));
            // The corners are rounded with a 20 dp radius over the dialog background colour.
            shape.SetCornerRadius(ViewUtil.DpToPx(20));

            dialog.Window.SetBackgroundDrawable(shape);
        }

        /// <summary>
        /// Both click handlers accept a missing action; the AlertDialog closes itself after a
        /// button click.
        /// </summary>
        private void OnPositiveButtonClicked(object sender, DialogClickEventArgs e)
        {
            positiveAction?.Invoke();
        }

        private void OnNegativeButtonClicked(object sender, DialogClickEventArgs e)
        {
            negativeAction?.Invoke();
        }
    }
}
