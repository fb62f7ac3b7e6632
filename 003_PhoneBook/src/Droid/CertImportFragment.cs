/*
 * Lets the user choose a folder with the system document-tree picker and copies the folder's
 * direct entries into a new temporary folder under dataManager.PathToTemp.
 * SignNative.ImportContainer then reads that folder on a thread-pool task. A continuation returns
 * to the UI thread to raise CertImported with the returned id or show an error alert, and it
 * erases the temporary folder in both cases. The toolbar's single left button closes the screen
 * through a back press.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DocumentFile.Provider;
using DocumentManager2.Common.Sign;
using Java.Lang;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid;

/// <summary>
/// Imports NortaVio key containers. The chosen folder is copied into a fresh temp folder, the
/// import runs off the UI thread, and the result is either raised as CertImported or shown as an
/// error.
/// </summary>
public class CertImportFragment : CustomizableFragment
{
    private const int CryptoContainerSelectionActivityCode = 0;

    private const string LogTag = "CertImportFragment";

    private ToolbarTextButtonItem cancelButtonItem;

    /// <summary>
    /// The button is created in OnCreate, so this yields null if read before then.
    /// </summary>
    public override IEnumerable<ToolbarBaseItem> LeftButtonItems
    {
        get
        {
            yield return cancelButtonItem;
        }
    }

    /// <summary>
    /// Raised on the UI thread with the non-empty id returned by the import.
    /// </summary>
    public event EventHandler<string> CertImported;

    public static CertImportFragment NewInstance()
    {
        return new CertImportFragment();
    }

    private Settings Settings => Settings.Instance;

    private SignNative SignNative => SignNative.Instance;

    private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        cancelButtonItem = new ToolbarTextButtonItem(GetText(Resource.String.action_cancel_text))
        {
            ClickAction = Close
        };
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // Reusing the inflated view keeps the picker click handler attached only once.
        if (view != null)
        {
            return view;
        }

        view = inflater.Inflate(Resource.Layout.fragment_cert_import, container, false);
        // The info text says that NortaVio CSP connections need the signature certificates and
        // keys to be imported.
        view.FindViewById<TextView>(Resource.Id.infoTextView).Text = "Для подключения соединения с использованием СКЗИ КриптоПро CSP необходимо импортировать сертификаты и ключи ЭП(электронной подписи).";
        view.FindViewById<Button>(Resource.Id.filePickerButton).Click += delegate
        {
            // The picked directory comes back to OnActivityResult under request code 0.
            Intent intent = new Intent("android.intent.action.OPEN_DOCUMENT_TREE");
            intent.PutExtra("android.provider.extra.INITIAL_URI", "/mnt/sdcard/");
            StartActivityForResult(intent, 0);
        };
        return view;
    }

    public override void OnActivityResult(int requestCode, int resultCode, Intent data)
    {
        // -1 is the platform's OK result code. A cancelled picker or missing data imports nothing.
        if (requestCode == 0 && resultCode == -1 && data != null)
        {
            DocumentFile folders = DocumentFile.FromTreeUri(Context, data.Data);
            ImportContainer(folders);
        }
    }

    private void Close()
    {
        (Activity as Android.App.Activity)?.OnBackPressed();
    }

    private void ImportContainer(DocumentFile pickedDir)
    {
        // The folder name is the first eight characters of a new GUID, so "1b4e28ba-2fa1-..."
        // gives "1b4e28ba" and each import gets its own folder.
        string tempDir = Path.Combine(dataManager.PathToTemp, Guid.NewGuid().ToString().Substring(0, 8));
        StorageHelper.CreateFolderIfNo(tempDir);
        // Copying runs synchronously on the calling thread and finishes before the task starts, so
        // the import sees every copied file.
        CopyFiles(pickedDir, tempDir);
        Task
            .Run(() => { return ImportContainerFromDir(tempDir); })
            .ContinueWith(x =>
                {
                    // The continuation runs off the UI thread, so raising the event and showing
                    // the alert are posted back with RunOnUiThread.
                    FragmentActivity.RunOnUiThread(() =>
                    {
                        (bool success, string id) = x.IsFaulted ? (false, string.Empty) : x.Result;
                        if (success)
                        {
                            CertImported?.Invoke(this, id);
                        }
                        else
                        {
                            FragmentActivity.Alert(GetText(Resource.String.error_caption_text),
                                GetText(Resource.String.msg_caption_text_unknown_error_with_log_while_loading),
                                GetText(Resource.String.action_ok_caption_text));
                        }

                        // Runs after success and failure alike, so the copied key files don't
                        // remain in the temp area.
                        StorageHelper.SafeEraseDirectory(tempDir);
                    });
                }
            );
    }

    private (bool success, string id) ImportContainerFromDir(string containerPath)
    {
        string id = SignNative.ImportContainer(containerPath);
        // A null or empty id counts as failure.
        if (string.IsNullOrEmpty(id))
        {
            return (false, string.Empty);
        }

        return (true, id);
    }

    private void CopyFiles(DocumentFile sourceDir, string destDir)
    {
        // Only the picked folder's direct children are copied, each under its own name.
        foreach (DocumentFile file in sourceDir.ListFiles())
        {
            try
            {
                byte[] buffer = new byte[2048];
                int cnt;
                using (Stream source = Context.ContentResolver.OpenInputStream(file.Uri))
                using (FileStream destination = System.IO.File.OpenWrite(Path.Combine(destDir, file.Name)))
                    while ((cnt = source.Read(buffer)) > 0)
                        destination.Write(buffer, 0, cnt);
            }
            catch (System.Exception ex)
            {
                // A failing entry is logged and skipped, so the import still runs on whatever was
                // copied.
                LogManager.LogError(LogTag, ex.ToString());
            }
        }
    }
}
