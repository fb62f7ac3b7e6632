/*
 * A compound view that shows one of three import instruction steps. The constructor inflates
 * view_step into this LinearLayout and caches its children. Each SetXStep call first hides or
 * shows the optional parts through SetDefaultVisibility and then reveals only what that step
 * needs, so the calls can come in any order. SetRemainingTime only changes the countdown text,
 * which is visible only after SetThirdStep.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Droid.Utility;
namespace PhoneBook.Droid.Modules.CSPImportOTA.Fragments;
public sealed class StepView : LinearLayout
{
    private readonly TextView titleTextView;
    private readonly TextView stepCounterTextView;
    private readonly TextView subtitleTextView;
    private readonly TextView subtitleThirdStepTextView;
    private readonly ImageView edsLogoView;
    private readonly TextView expirationTextView;
    private readonly TextView codeTextView;
    public StepView(Context context, IAttributeSet attrs)
        : base(context, attrs)
    {
        // Inflating with this as the root attaches the layout's children directly to this view,
        // which is why the FindViewById calls below find them.
        Inflate(context, PhoneBook.Droid.Resource.Layout.view_step, this);
        base.Orientation = Orientation.Vertical;
        titleTextView = FindViewById<TextView>(PhoneBook.Droid.Resource.Id.titleTextView);
        stepCounterTextView = FindViewById<TextView>(PhoneBook.Droid.Resource.Id.stepCounter);
        subtitleTextView = FindViewById<TextView>(PhoneBook.Droid.Resource.Id.subtitleTextView);
        subtitleThirdStepTextView = FindViewById<TextView>(PhoneBook.Droid.Resource.Id.subtitleThirdStepTextView);
        edsLogoView = FindViewById<ImageView>(PhoneBook.Droid.Resource.Id.edsLogoView);
        codeTextView = FindViewById<TextView>(PhoneBook.Droid.Resource.Id.codeTextView);
        expirationTextView = FindViewById<TextView>(PhoneBook.Droid.Resource.Id.expirationTextView);
    }
    public void SetFirstStep()
    {
        SetDefaultVisibility();
        // Resources?. means that if Resources is null the text is set to null rather than an
        // exception being thrown.
        stepCounterTextView.Text = Resources?.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_1);
        titleTextView.SetFormattedTextFromHtmlResource(PhoneBook.Droid.Resource.String.import_ota_screen_step_title_1);
        subtitleTextView.Text = Resources?.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_subtitle_1);
    }
    public void SetSecondStep()
    {
        SetDefaultVisibility();
        // The logo is the only extra shown on step two; everything else stays at the default
        // visibility.
        ViewUtil.SetVisibility(edsLogoView, visible: true);
        stepCounterTextView.Text = Resources?.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_2);
        titleTextView.SetFormattedTextFromHtmlResource(PhoneBook.Droid.Resource.String.import_ota_screen_step_title_2);
        subtitleTextView.Text = Resources?.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_subtitle_2);
    }
    public void SetThirdStep(string code)
    {
        // Step three swaps the normal subtitle for its own subtitle and shows the code and the
        // countdown; the code string is displayed exactly as passed.
        SetDefaultVisibility();
        ViewUtil.SetVisibility(subtitleThirdStepTextView, visible: true);
        ViewUtil.SetVisibility(codeTextView, visible: true);
        ViewUtil.SetVisibility(subtitleTextView, visible: false);
        ViewUtil.SetVisibility(expirationTextView, visible: true);
        stepCounterTextView.Text = Resources?.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_3);
        titleTextView.SetFormattedTextFromHtmlResource(PhoneBook.Droid.Resource.String.import_ota_screen_step_title_3);
        subtitleThirdStepTextView.Text = Resources?.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_subtitle_3);
        codeTextView.Text = code;
    }
    /// <summary>
    /// Can be called at any step; the text simply stays hidden until SetThirdStep makes the label
    /// visible.
    /// </summary>
    public void SetRemainingTime(string timeLeft)
    {
        expirationTextView.Text = timeLeft;
    }
    private void SetDefaultVisibility()
    {
        // Baseline for every step: of the optional views, only the main subtitle is visible.
        ViewUtil.SetVisibility(subtitleTextView, visible: true);
        ViewUtil.SetVisibility(subtitleThirdStepTextView, visible: false);
        ViewUtil.SetVisibility(edsLogoView, visible: false);
        ViewUtil.SetVisibility(codeTextView, visible: false);
        ViewUtil.SetVisibility(expirationTextView, visible: false);
    }
}
