/*
 * Runs the intro wizard that comes before an over-the-air signature import. It has a description
 * screen (step 0) and three instruction steps, and the third step shows a random 12-character code
 * with a countdown. The step number is kept in an ImportOTACryptoPageParameters object. The Next,
 * Home and back handlers raise or lower that number and then call the matching GoTo or state
 * method, which sets the buttons, the toolbar title and the StepView. Entering step three starts
 * the countdown and makes a new code. Dropping to step two or to the description screen stops the
 * countdown, and the timer's time-out event also resets the page to step 0.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Modules.CSPImportOTA;
using PhoneBook.Droid.Utility;
using System;
using System.Security.Cryptography;
using System.Timers;
using Utility.Logger;
namespace PhoneBook.Droid.Modules.CSPImportOTA.Fragments;
public sealed class CSPImportIntroFragment : CustomizableFragment
{
    /// <summary>
    /// 32 characters (22 letters and 10 digits), so each position has 32 choices and a 12-character
    /// code has 32^12 = 2^60 possible values.
    /// </summary>
    private const string alphabet = "qwertyuasdfghjkzxcvbnm1234567890";
    private const int codeLength = 12;
    private const int remainingTime = 600;
    private LinearLayout descriptionView;
    private StepView stepView;
    private Button nextButton;
    private Button homeButton;
    private readonly ToolbarTitleItem toolbarTitleItem = ToolbarTitleItem.CreateForOrganizer();
    private readonly ImportOTACryptoPageParameters pageParameters;
    private readonly CSPImportOTACodeTimer timer;
    public static Fragment NewInstance()
    {
        return new CSPImportIntroFragment();
    }
    private BaseFragmentActivity FragmentActivity => base.Activity as BaseFragmentActivity;
    private Settings Settings => Settings.Instance;
    public CSPImportIntroFragment()
    {
        // Built with the same number as remainingTime; what unit it counts in is decided inside
        // CSPImportOTACodeTimer.
        timer = new CSPImportOTACodeTimer(600);
        pageParameters = new ImportOTACryptoPageParameters();
    }
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The inflated view is cached in the base-class field and reused, but the four child
        // lookups below run on every call.
        if (view == null)
        {
            view = LayoutInflater.From(Context).Inflate(PhoneBook.Droid.Resource.Layout.fragment_crypto_import_ota, null);
        }
        descriptionView = view.FindViewById<LinearLayout>(PhoneBook.Droid.Resource.Id.descriptionView);
        stepView = view.FindViewById<StepView>(PhoneBook.Droid.Resource.Id.stepView);
        nextButton = view.FindViewById<Button>(PhoneBook.Droid.Resource.Id.nextButton);
        homeButton = view.FindViewById<Button>(PhoneBook.Droid.Resource.Id.homeButton);
        return view;
    }
    public override void OnResume()
    {
        base.OnResume();
        // The countdown text is refreshed first, so a resumed page never shows a value left over
        // from before the pause.
        stepView.SetRemainingTime(timer.ElapsedTimeText);
        if (timer.IsElapsed)
        {
            SetDefaultState();
        }
        // Step 3 on resume keeps the code already on screen (generateCode: false);
        // QrScanFragment's toolbar close handler writes exactly this value.
        if (pageParameters.CurrentStep == 3)
        {
            GoToStepThree(generateCode: false);
        }
        else
        {
            SetDefaultState();
        }
    }
    public override ToolbarBaseItem TitleItem => toolbarTitleItem;
    public override int IconResId => PhoneBook.Droid.Resource.Drawable.ic_cloud_download;
    public override bool OnBackPressed()
    {
        // Returns true only on the description screen; on any later step it moves back one step
        // and returns false. Step 0 is kept out of GoToPreviousStep because that method throws for
        // it.
        bool num = pageParameters.CurrentStep == 0;
        if (!num)
        {
            GoToPreviousStep();
        }
        return num;
    }
    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();
        // Must mirror SubscribeEvents handler for handler, otherwise the timer events would keep
        // reaching this fragment after it is unsubscribed.
        nextButton.Click -= GoToNextStep;
        homeButton.Click -= GoToRoot;
        timer.TimerTick -= Timer_TimerTick;
        timer.TimeIsOut -= Timer_TimeIsOut;
    }
    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();
        nextButton.Click += GoToNextStep;
        homeButton.Click += GoToRoot;
        timer.TimerTick += Timer_TimerTick;
        timer.TimeIsOut += Timer_TimeIsOut;
    }
    private void SetDefaultState()
    {
        // Resets to step 0 and stops the countdown, so a code that was abandoned does not keep
        // counting.
        pageParameters.CurrentStep = 0;
        timer.StopTimer();
        ViewUtil.SetVisibility(descriptionView, visible: true);
        ViewUtil.SetVisibility(stepView, visible: false);
        ViewUtil.SetVisibility(nextButton, visible: true);
        // On the description screen the Home shortcut appears only once the user has reached step
        // three before, because GoToStepThree sets this flag.
        ViewUtil.SetVisibility(homeButton, Settings.UserVisitedCryptoImportOTAPage);
        homeButton.Text = base.Resources.GetString(PhoneBook.Droid.Resource.String.home);
        nextButton.Text = base.Resources.GetString(PhoneBook.Droid.Resource.String.demonstrate_instruction);
        toolbarTitleItem.SetTitle(string.Empty);
    }
    private void SetStepsState()
    {
        // Layout shared by all three steps; the home button becomes the interrupt button, which
        // GoToRoot turns into a return to the description screen.
        ViewUtil.SetVisibility(descriptionView, visible: false);
        ViewUtil.SetVisibility(stepView, visible: true);
        ViewUtil.SetVisibility(nextButton, visible: true);
        ViewUtil.SetVisibility(homeButton, visible: true);
        toolbarTitleItem.SetTitle(base.Resources.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_label));
        homeButton.Text = base.Resources.GetString(PhoneBook.Droid.Resource.String.interrupt);
    }
    private void GoToNextStep(object sender, EventArgs e)
    {
        // Each case raises the step before calling its GoTo method, so that method sees the new
        // value. For example, Next on step 2 sets 3, then makes a code and starts the timer. Step
        // 3 moves to 4 and hands off to StartQrScan, and any value outside 0–3 throws.
        switch (pageParameters.CurrentStep)
        {
            case 0:
                pageParameters.CurrentStep++;
                GoToStepOne();
                break;
            case 1:
                pageParameters.CurrentStep++;
                GoToStepTwo();
                break;
            case 2:
                pageParameters.CurrentStep++;
                GoToStepThree();
                break;
            case 3:
                pageParameters.CurrentStep++;
                StartQrScan();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    private void GoToPreviousStep()
    {
        // Mirror of GoToNextStep for steps 1–4. Going back from 4 calls GoToStepThree with its
        // default, so a fresh code is made and the timer restarts. Going from 3 to 2 stops the
        // timer.
        switch (pageParameters.CurrentStep)
        {
            case 1:
                pageParameters.CurrentStep--;
                SetDefaultState();
                break;
            case 2:
                pageParameters.CurrentStep--;
                GoToStepOne();
                break;
            case 3:
                pageParameters.CurrentStep--;
                GoToStepTwo();
                break;
            case 4:
                pageParameters.CurrentStep--;
                GoToStepThree();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    private void GoToStepOne()
    {
        // Only step one applies the shared step layout; steps two and three keep it and change
        // only what differs.
        SetStepsState();
        nextButton.Text = base.Resources.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_button_1);
        stepView.SetFirstStep();
    }
    private void GoToStepTwo()
    {
        // Stopping here means backing out of step three drops its countdown; the code is replaced
        // when step three is entered again.
        timer.StopTimer();
        stepView.SetSecondStep();
    }
    private void StartTimerGenerateCode()
    {
        // Order matters: the timer starts, its text is shown, and GenerateCode must fill
        // pageParameters.Code before SetThirdStep reads it.
        timer.StartTimer();
        stepView.SetRemainingTime(timer.ElapsedTimeText);
        GenerateCode();
        stepView.SetThirdStep(pageParameters.Code);
    }
    private void GoToStepThree(bool generateCode = true)
    {
        // Resume passes false, so the code already shown and its running countdown stay untouched.
        if (generateCode)
        {
            StartTimerGenerateCode();
        }
        nextButton.Text = base.Resources.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_step_button_final);
        Settings.UserVisitedCryptoImportOTAPage = true;
    }
    private void GenerateCode()
    {
        // Appends 12 characters, each picked by RandomNumberGenerator.GetInt32(32), which gives a
        // uniform index 0–31 from the cryptographic generator.
        string text = string.Empty;
        for (int i = 0; i < 12; i++)
        {
            text += alphabet[RandomNumberGenerator.GetInt32(alphabet.Length)];
        }
        pageParameters.Code = text;
    }
    private void StartQrScan()
    {
    }
    private void GoToRoot(object sender, EventArgs e)
    {
        // On the description screen, Home jumps straight to step three with a new code and a
        // running timer, skipping steps one and two. On any other step it abandons the wizard and
        // returns to the description screen.
        if (pageParameters.CurrentStep == 0)
        {
            pageParameters.CurrentStep = 3;
            SetStepsState();
            GoToStepThree();
        }
        else
        {
            SetDefaultState();
        }
    }
    private void Timer_TimeIsOut(object sender, EventArgs e)
    {
        // Timer events may arrive off the UI thread, so the reset is posted to it; with no
        // BaseFragmentActivity attached the reset is skipped.
        FragmentActivity?.RunOnUiThread(delegate
        {
            SetDefaultState();
        });
    }
    private void Timer_TimerTick(object sender, ElapsedEventArgs e)
    {
        FragmentActivity?.RunOnUiThread(delegate
        {
            // Posted to the UI thread for the same reason as the time-out reset; only the label
            // text changes.
            stepView.SetRemainingTime(timer.ElapsedTimeText);
        });
    }
}
