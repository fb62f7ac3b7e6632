/*
 * Scans a series of QR codes with the camera, puts the data they carry back together and imports
 * it as a signature container. Each decoded string is a JSON header, a newline and a Base64
 * payload; the header gives the part count, the part number and an MD5 checksum of the payload.
 * Checked parts are stored by number and marked in a row of progress icons. When every part is
 * present, the bytes are joined in number order, written to a temporary folder and passed to
 * SignNative.ImportContainer on a background task, and a dialog shows the result. SetParameters
 * must supply the countdown timer and the page parameters before the view is created. On time-out
 * or exit the fragment sets CurrentStep and pops itself.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Com.Journeyapps.Barcodescanner;
using DocumentManager2.Common.Sign;
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model;
using PhoneBook.Core.Utility;
using PhoneBook.Droid.Modules.CSPImportOTA.Fragments;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Utility;
using Utility.Logger;
namespace PhoneBook.Droid.Modules.CSPImportOTA;
public class QrScanFragment : CustomizableFragment
{
    private const string dataSeparator = "\n";
    private const int cameraPermissionRequestCode = 5225;
    private List<ImageView> progressBarItems = new List<ImageView>();
    private AndroidX.AppCompat.Widget.Toolbar toolbar;
    private LinearLayout progressBarLayout;
    private QrScannerView qrScannerView;
    private TextView expirationTextView;
    private Button goToRootButton;
    /// <summary>
    /// -1 means no code has been read yet, so the first scan sets the real count without counting
    /// as a change.
    /// </summary>
    private int qrCodesCount = -1;
    private ImportOTACryptoPageParameters pageParameters;
    private CSPImportOTACodeTimer timer;
    /// <summary>
    /// Keyed by the part number from the QR header; a new dictionary is made whenever the count
    /// changes.
    /// </summary>
    private Dictionary<int, byte[]> dataDictionary;
    private ActivityResultLauncher requestCameraPermissionLauncher;
    private SignNative SignNative => SignNative.Instance;
    private DataManager DataManager => DataManager.Instance;
    private string LogTag => "QrScanFragment";
    private BaseFragmentActivity FragmentActivity => base.Activity as BaseFragmentActivity;
    /// <summary>
    /// Must be called before OnCreateView and SubscribeEvents, since both use timer and
    /// pageParameters without a null check.
    /// </summary>
    public void SetParameters(CSPImportOTACodeTimer timer, ImportOTACryptoPageParameters parameters)
    {
        pageParameters = parameters;
        this.timer = timer;
    }
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Registered in OnCreate because AndroidX activity-result launchers must be registered
        // before the fragment starts; scanning begins only if camera permission is granted.
        requestCameraPermissionLauncher = RegisterForActivityResult(new ActivityResultContracts.RequestPermission(), new ActivityResultCallback<Java.Lang.Boolean>((Java.Lang.Boolean result) =>
        {
            if (result.BooleanValue())
            {
                qrScannerView.Scan();
            }
        }));
    }
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // The view is cached, so the lookups and toolbar setup below run once per fragment
        // instance.
        if (view != null)
        {
            return view;
        }
        view = inflater.Inflate(PhoneBook.Droid.Resource.Layout.qr_scan, container, false);
        qrScannerView = view.FindViewById<QrScannerView>(PhoneBook.Droid.Resource.Id.zxingBarcodeScanner);
        goToRootButton = view.FindViewById<Button>(PhoneBook.Droid.Resource.Id.btnGoToRoot);
        expirationTextView = view.FindViewById<TextView>(PhoneBook.Droid.Resource.Id.expirationTextView);
        progressBarLayout = view.FindViewById<LinearLayout>(PhoneBook.Droid.Resource.Id.progressBarLayout);
        toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(PhoneBook.Droid.Resource.Id.toolbar);
        // Shows the remaining time at once instead of waiting for the first tick.
        expirationTextView.Text = timer.ElapsedTimeText;
        SetActionBarTitleIcon();
        return view;
    }
    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        // Asked once the view exists, because the permission callback calls qrScannerView.Scan.
        CheckForCameraPermissions();
    }
    public override void OnResume()
    {
        base.OnResume();
        expirationTextView.Text = timer.ElapsedTimeText;
        // If the countdown ran out while the fragment was in the background, the fragment returns
        // to the intro screen.
        if (timer.IsElapsed)
        {
            PopToRootScreen();
        }
        qrScannerView.Scan();
    }
    public override void OnPause()
    {
        base.OnPause();
        qrScannerView.Pause();
    }
    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();
        qrScannerView.ValueDecoded += Scanner_ValueDecoded;
        goToRootButton.Click += GoToRootButton_Click;
        toolbar.NavigationClick += Toolbar_NavigationClick;
        timer.TimeIsOut += Timer_TimeIsOut;
        timer.TimerTick += Timer_TimerTick;
    }
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The scanner view is released only on explicit disposal (disposing true), not from
            // the finalizer path.
            qrScannerView?.Dispose();
        }
        base.Dispose(disposing);
    }
    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();
        qrScannerView.ValueDecoded -= Scanner_ValueDecoded;
        goToRootButton.Click -= GoToRootButton_Click;
        toolbar.NavigationClick -= Toolbar_NavigationClick;
        timer.TimeIsOut -= Timer_TimeIsOut;
        timer.TimerTick -= Timer_TimerTick;
    }
    public override bool IsAppBarVisible => false;
    private void SetActionBarTitleIcon()
    {
        // The toolbar is cleared first so repeated calls do not stack titles. It then gets a
        // centred wrap-content title (-2 is WRAP_CONTENT) with white text and 8 dp bottom padding,
        // a close icon and a fixed height.
        toolbar.RemoveAllViews();
        ToolbarTitleItem toolbarTitleItem = ToolbarTitleItem.CreateForOrganizer();
        toolbarTitleItem.SetTitle(base.Resources.GetString(PhoneBook.Droid.Resource.String.import_ota_screen_scanning_qr_service));
        OrganizerTitleView titleView = new OrganizerTitleView(Context)
        {
            LayoutParameters = new AndroidX.AppCompat.Widget.Toolbar.LayoutParams(-2, -2)
            {
                Gravity = GravityFlags.Center
            }
        };
        ViewUtil.SetPaddingBottom(titleView, ViewUtil.DpToPxInt(8f));
        toolbarTitleItem.TitleView = titleView;
        toolbarTitleItem.TitleView.TitleTextView.SetTextColor(Color.White);
        toolbar.AddView(toolbarTitleItem.TitleView as View);
        toolbar.SetNavigationIcon(PhoneBook.Droid.Resource.Drawable.ic_close);
        toolbar.LayoutParameters.Height = Resources.GetDimensionInt(PhoneBook.Droid.Resource.Dimension.collapsing_appbar_height_no_nav);
    }
    /// <summary>
    /// The app's string resource named by the key.
    /// </summary>
    private string Localize(string key)
    {
        // The lookup is by name at runtime; a key missing from the string resources yields id 0,
        // for which GetText throws.
        return GetText(Resources.GetIdentifier(key, "string", Context.PackageName));
    }
    private void CheckForCameraPermissions()
    {
        requestCameraPermissionLauncher.Launch("android.permission.CAMERA");
    }
    private void ProccessScannedQrCode(string qrString)
    {
        try
        {
            // Splits at the first newline: "<json>\n<base64>" gives the header and payload. With
            // no newline IndexOf returns -1, Substring(0, -1) throws, and the catch below handles
            // it.
            int num = qrString.IndexOf("\n");
            string serstring = qrString.Substring(0, num);
            QrSignatureModel qrModel = JsonConvert.DeserializeObject<QrSignatureModel>(serstring);
            string value = qrString.Substring(num + 1);
            // A different count means a different set of codes. The first scan (-1) just starts
            // the set; a later change shows error 002. Either way the count, the icons and the
            // stored parts are reset to the new set.
            if (qrCodesCount != qrModel.Count)
            {
                if (qrCodesCount != -1)
                {
                    LogManager.LogError(LogTag, "QR codes count has been changed.");
                    IllustratedMessageDialogFragment fragment = new IllustratedMessageDialogFragment(PhoneBook.Droid.Resource.Drawable.illustration_exception, "Ошибка 002: QR-коды изменились.", "Вернитесь на начальный шаг и сгенерируйте новый пин-код и QR-код", "Вернуться на главную", DialogErrorClick)
                    {
                        Cancelable = false
                    };
                    FragmentActivity.ShowDialogFragment(fragment, "alertDialog");
                }
                qrCodesCount = qrModel.Count;
                CreateProgressIndicators(qrModel.Count);
                dataDictionary = new Dictionary<int, byte[]>();
            }
            // A part already stored is ignored before any hash work, so rescanning the same code
            // has no effect.
            if (dataDictionary.ContainsKey(qrModel.Number))
            {
                return;
            }
            // Exact string compare with the lowercase hex from GetMD5Hash, so the header's
            // checksum must be lowercase too.
            if (qrModel.MD5Sum != GetMD5Hash(value))
            {
                LogManager.LogError(LogTag, "QR code hashes are different.");
                IllustratedMessageDialogFragment fragment2 = new IllustratedMessageDialogFragment(PhoneBook.Droid.Resource.Drawable.illustration_exception, "Ошибка 001: Не удалось считать QR-код.", "Попробуйте отсканировать снова\n\nСтарайтесь не двигать смартфон при сканировании, а также увеличить яркость монитора", "Вернуться на главную", DialogErrorClick)
                {
                    Cancelable = false
                };
                FragmentActivity.ShowDialogFragment(fragment2, "alertDialog");
                return;
            }
            // DecodeData throws on invalid Base64, which lands in the catch below.
            dataDictionary.Add(qrModel.Number, DecodeData(value));
            FragmentActivity.RunOnUiThread(delegate
            {
                // The part number is a 1-based index into the icons: part 1 marks index 0.
                progressBarItems[qrModel.Number - 1].SetImageResource(PhoneBook.Droid.Resource.Drawable.ic_check_circle_outline_white);
            });
            // Completion is counted by stored parts, not by their numbers.
            if (dataDictionary.Count == qrCodesCount)
            {
                LogManager.LogTrace(LogTag, "All qr codes scanned");
                // The camera is paused so no further codes are processed during the import.
                qrScannerView.Pause();
                List<byte> list = new List<byte>();
                // Parts are joined from the lowest number to the highest: with count 3 the bytes
                // of part 1, then 2, then 3. A gap in the numbering makes dataDictionary[i] throw,
                // which the catch below handles.
                int num2 = dataDictionary.Keys.Min();
                int num3 = dataDictionary.Keys.Max();
                for (int i = num2; i <= num3; i++)
                {
                    list.AddRange(dataDictionary[i]);
                }
                Toast.MakeText(Context, "Всё сканировано!", ToastLength.Long)?.Show();
                InstallCertificate(list);
            }
        }
        catch (Exception ex)
        {
            // Parts already stored are kept, so scanning can carry on after this toast.
            LogManager.LogError(LogTag, "OTA scanner error: " + ex.Message);
            Toast.MakeText(Context, "Произошла ошибка: Обратитесь в службу технической поддержки (контакты указаны в заголовке веб-версии документооборота) и повторите попытку позже", ToastLength.Long)?.Show();
        }
    }
    private byte[] DecodeData(string encodedData)
    {
        // Standard Base64; invalid characters or length throw FormatException.
        return Convert.FromBase64String(encodedData);
    }
    private string GetMD5Hash(string input)
    {
        using MD5 mD = MD5.Create();
        // The Base64 payload is plain ASCII, so the hash covers exactly the scanned text;
        // ToHexString gives uppercase, which is then lowered.
        byte[] bytes = Encoding.ASCII.GetBytes(input);
        byte[] inArray = mD.ComputeHash(bytes);
        return Convert.ToHexString(inArray).ToLowerInvariant();
    }
    private void InstallCertificate(List<byte> certData)
    {
        try
        {
            // Each import gets its own folder, named from the first 8 characters of a new GUID,
            // under the temp path.
            string tempDir = System.IO.Path.Combine(dataManager.PathToTemp, Guid.NewGuid().ToString().Substring(0, 8));
            StorageHelper.CreateFolderIfNo(tempDir, force: true);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(tempDir, "temp_import_ota_signature_file.csp"), certData.ToArray());
            // The native import runs on the thread pool so the UI is not blocked; the continuation
            // posts the result back to the UI thread.
            Task.Run(() => Install(tempDir)).ContinueWith(delegate (Task<(bool Result, string Error)> x)
            {
                FragmentActivity.RunOnUiThread(delegate
                {
                    // A faulted task counts as failure, so x.Result, which would rethrow, is never
                    // read in that case.
                    var (flag, _) = x.IsFaulted ? (false, string.Empty) : x.Result;
                    if (flag)
                    {
                        LogManager.LogTrace(LogTag, "Signature successfully installed.");
                        IllustratedMessageDialogFragment fragment = new IllustratedMessageDialogFragment(PhoneBook.Droid.Resource.Drawable.illustration_success, "Успешно", "Электронная подпись добавлена", "Завершить", DialogSuccessClick)
                        {
                            Cancelable = false
                        };
                        FragmentActivity.ShowDialogFragment(fragment, "alertDialog");
                    }
                    else
                    {
                        LogManager.LogError(LogTag, "OTA Import error: import was unsuccessful, password was invalid.");
                        IllustratedMessageDialogFragment fragment2 = new IllustratedMessageDialogFragment(PhoneBook.Droid.Resource.Drawable.illustration_exception, "Ошибка 003: Несоответствие пин-кода и сгенерированного QR-кода", "Вернитесь на начальный шаг и сгенерируйте новый пин-код и QR-код", "Вернуться на главную", DialogErrorClick)
                        {
                            Cancelable = false
                        };
                        FragmentActivity.ShowDialogFragment(fragment2, "alertDialog");
                    }
                    FragmentActivity.Alert(Localize("LocFNSSertPass"), base.GetText(PhoneBook.Droid.Resource.String.import_certificate_password_required), Localize("Cancel"));
                    // The temp folder is erased after the result dialog, on both success and
                    // failure.
                    StorageHelper.SafeEraseDirectory(tempDir);
                });
            });
        }
        catch (Exception ex)
        {
            // Covers folder creation, the file write and starting the task, and shows the same
            // dialog as a failed import.
            LogManager.LogError(LogTag, "OTA Import error: " + ex.Message);
            IllustratedMessageDialogFragment fragment = new IllustratedMessageDialogFragment(PhoneBook.Droid.Resource.Drawable.illustration_exception, "Ошибка 003: Несоответствие пин-кода и сгенерированного QR-кода", "Вернитесь на начальный шаг и сгенерируйте новый пин-код и QR-код", "Вернуться на главную", DialogErrorClick)
            {
                Cancelable = false
            };
            FragmentActivity.ShowDialogFragment(fragment, "alertDialog");
        }
    }
    private void CreateProgressIndicators(int n)
    {
        // Old icons are removed so a change in count rebuilds the row from scratch. Each new icon
        // has weight 1, so n icons share the width equally.
        progressBarItems.Clear();
        progressBarLayout.RemoveAllViews();
        for (int i = 0; i < n; i++)
        {
            ImageView imageView = new ImageView(Context);
            imageView.SetImageResource(PhoneBook.Droid.Resource.Drawable.ic_check_off);
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(progressBarLayout.LayoutParameters);
            layoutParams.Weight = 1f;
            imageView.LayoutParameters = layoutParams;
            progressBarItems.Add(imageView);
            progressBarLayout.AddView(imageView);
        }
    }
    private void DialogErrorClick()
    {
        // Step 0 sends the intro fragment back to its description screen when it resumes.
        pageParameters.CurrentStep = 0;
        FragmentActivity?.PopFragment(this);
    }
    private void DialogSuccessClick()
    {
        // Success leaves the whole flow and returns to the root fragment.
        FragmentActivity?.PopToRootFrag();
    }
    private void PopToRootScreen()
    {
        pageParameters.CurrentStep = 0;
        FragmentActivity?.PopFragment(this);
    }
    private void Toolbar_NavigationClick(object sender, AndroidX.AppCompat.Widget.Toolbar.NavigationClickEventArgs e)
    {
        // Step 3 makes the intro fragment's OnResume show step three with its existing code,
        // unlike the paths that set 0.
        pageParameters.CurrentStep = 3;
        FragmentActivity?.PopFragment(this);
    }
    private void Scanner_ValueDecoded(object sender, BarcodeResult e)
    {
        ProccessScannedQrCode(e.Text);
    }
    private void GoToRootButton_Click(object sender, EventArgs e)
    {
        PopToRootScreen();
    }
    private void Timer_TimerTick(object sender, ElapsedEventArgs e)
    {
        FragmentActivity.RunOnUiThread(delegate
        {
            expirationTextView.Text = timer.ElapsedTimeText;
        });
    }
    private void Timer_TimeIsOut(object sender, EventArgs e)
    {
        FragmentActivity.RunOnUiThread(delegate
        {
            PopToRootScreen();
        });
    }
    private (bool Result, string Error) Install(string containerPath)
    {
        // Given the folder path. A null or empty reply means failure; any other text means success
        // and is carried in the Error slot, which the caller discards.
        string text = SignNative.ImportContainer(containerPath);
        if (string.IsNullOrEmpty(text))
        {
            return (Result: false, Error: string.Empty);
        }
        return (Result: true, Error: text);
    }
}
