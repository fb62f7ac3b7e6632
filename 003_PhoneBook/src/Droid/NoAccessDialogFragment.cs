/*
 * Shows an untitled dialog telling the user they have no access to a document, with the document
 * number in the medium font. Its single button dismisses the dialog and raises ButtonClicked.
 * SetDocumentInfo may be called before or after the view exists, because the built text is kept in
 * textFormatted and UpdateText applies it from both places. The Show variants, Dismiss and
 * OnCancel keep an isShown flag, so WasHidden fires once per showing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Graphics.Drawables;



using PhoneBook;

using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace PhoneBook.Droid
{
    public class NoAccessDialogFragment : DialogFragment
    {
        private bool isShown;
        private ImageView imageView;
        private TextView textView;
        private Button button;

        private SpannableStringBuilder textFormatted;


        public event EventHandler WasHidden;

        public event EventHandler ButtonClicked;

        public NoAccessDialogFragment() 
        {

        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetStyle((int)DialogFragmentStyle.NoTitle, Resource.Style.TransparentDialog);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // Inflated on every call, so a recreated view gets fresh widgets and a new click
            // handler, and UpdateText reapplies the stored text.
            View view = inflater.Inflate(Resource.Layout.no_access_fragment, container);

            imageView = view.FindViewById<ImageView>(Resource.Id.image_view);
            textView = view.FindViewById<TextView>(Resource.Id.text_view);
            button = view.FindViewById<Button>(Resource.Id.button);
            button.Click += (a, b) =>
            {
                // Dismiss runs first, so WasHidden is raised before ButtonClicked.
                Dismiss();
                ButtonClicked?.Invoke(this, EventArgs.Empty);
            };

            UpdateText();

            return view;
        }

        public override void SetupDialog(Dialog dialog, int style)
        {
            dialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_decision_result_background);

            // A rectangle in the no-access colour with a 20 dp corner radius becomes the window
            // background, set after the resource drawable.
            GradientDrawable gd = new GradientDrawable();
            gd.SetShape(ShapeType.Rectangle);
            gd.SetColor((int)ViewUtil.GetColor(Resource.Color.cl_no_access_background));
            gd.SetCornerRadius(Context.Resources.GetDimension(Resource.Dimension.size20dp));

            dialog.Window.SetBackgroundDrawable(gd);
        }

        public override int Show(FragmentTransaction transaction, string tag)
        {
            int result = base.Show(transaction, tag);

            OnShow();

            return result;
        }

        public override void Show(FragmentManager manager, string tag)
        {
            base.Show(manager, tag);

            OnShow();
        }

        public override void ShowNow(FragmentManager manager, string tag)
        {
            base.ShowNow(manager, tag);

            OnShow();
        }

        public override void Dismiss()
        {
            base.Dismiss();

            OnHide();
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);

            OnHide();
        }


        public void SetDocumentInfo(string docNumber, string regDate)
        {

            // The prefix length marks where the document number starts. For example, with
            // docNumber "123" the span covers init_text.Length to init_text.Length + 3, which
            // means docNumber must be non-null.
            var init_text = "У вас нет доступа к документу\n№";

            var str = init_text + docNumber;

            // The date part is added only when regDate is non-empty. It stays in the normal font
            // because the span ends at the document number.
            if (!string.IsNullOrEmpty(regDate))
            {
                str += " от "+regDate;      
            }

            var sb = new SpannableStringBuilder(str);

            List<Java.Lang.Object> spans = new List<Java.Lang.Object>()
            {
                new CustomTypefaceSpan(Font.Medium)
            };

            foreach (var span in spans)
            {
                // ExclusiveExclusive keeps text inserted at either end of the number out of the
                // medium-font span.
                sb.SetSpan(span, init_text.Length, init_text.Length + docNumber.Length, SpanTypes.ExclusiveExclusive);
            }

            textFormatted = sb;


            UpdateText();
        }

        /// <summary>
        /// Waits the given time, then dismisses through the override, so WasHidden fires if the
        /// dialog was still shown.
        /// </summary>
        public async Task AutoHide(TimeSpan timeSpan)
        {
            await Task.Delay(timeSpan);

            Dismiss();
        }




        /// <summary>
        /// Nothing changes until the text view exists and SetDocumentInfo has supplied text.
        /// </summary>
        private void UpdateText()
        {
            if (textView is not null)
            {
                if (textFormatted is not null)
                {
                    textView.TextFormatted = textFormatted;
                }
            }
        }


        private void OnShow()
        {
            isShown = true;
        }

        private void OnHide()
        {
            if (isShown)
            {
                isShown = false;

                WasHidden?.Invoke(this, EventArgs.Empty);
            }
        }

    }
}
