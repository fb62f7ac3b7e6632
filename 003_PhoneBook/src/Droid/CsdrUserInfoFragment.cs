/*
 * Shows one Member in a modal: a header view on top and a scrollable content view below it that
 * takes the remaining height. NewInstance passes the member to a private constructor, which also
 * stores it in Arguments as JSON. OnCreate reads it back only when the field is null. The
 * file-item handlers open a loaded file, from its local path or from the DataManager file path. If
 * that file is missing on disk, they start a download instead. A download writes to a temp file
 * and moves it into place, switching the item through the Loading, Loaded and NotLoaded states.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using Newtonsoft.Json;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Api;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using System;
using System.IO;
using System.Threading;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class CsdrUserInfoFragment : BaseModalFragment
    {
        private const string MemberArgKey = "member";
        private Member member;

        private PhoneBook.Core.DataManager DataManager => PhoneBook.Core.DataManager.Instance;

        private string LogTag => nameof(CsdrUserInfoFragment);

        /// <summary>
        /// The member is also kept in Arguments, so an instance recreated with the public empty
        /// constructor takes it back in OnCreate.
        /// </summary>
        public static CsdrUserInfoFragment NewInstance(Member member)
        {
            return new CsdrUserInfoFragment(member);
        }

        public CsdrUserInfoFragment()
        {
        }

        private CsdrUserInfoFragment(Member member)
        {
            this.member = member;
            Arguments = new Bundle();
            Arguments.PutString(MemberArgKey, JsonConvert.SerializeObject(member));
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The JSON is deserialized only when member is null, as with an instance created
            // through the empty constructor.
            member ??= JsonConvert.DeserializeObject<Member>(Arguments.GetString(MemberArgKey));
        }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var view = new LinearLayout(Context);
            view.Orientation = Orientation.Vertical;

            var headerView = new CsdrUserInfoHeaderView(Context);
            headerView.SetData(member);
            view.AddView(headerView);

            var scrollView = new NestedScrollView(Context);
            // With weight 1 in a vertical LinearLayout, the scroll view fills the height left
            // below the header.
            scrollView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            {
                Weight = 1
            };
            var contentView = new CsdrUserInfoContentView(Context);
            contentView.SetData(member);
            scrollView.AddView(contentView);
            view.AddView(scrollView);

            return view;
        }

        private void HandleFileClicked(object sender, DocumentFile file)
        {
            var itemView = sender as FileItemView<DocumentFile>;

            // Only items in the Loaded state open a file; taps in any other state are ignored.
            if (itemView.CurrentStatus != FileItemView<DocumentFile>.Status.Loaded)
            {
                return;
            }

            string path;

            // Local files open from their own path, and server files from the path DataManager
            // builds from the server name.
            if (file.IsLocal)
            {
                path = file.LocalPath;
            }
            else
            {
                path = DataManager.FilePath(file.ServerName);
            }

            if (!File.Exists(path))
            {
                // The state is reset to NotLoaded first because HandleFileDownloadClicked starts
                // only from that state.
                itemView.SetState(FileItemView<DocumentFile>.Status.NotLoaded);
                HandleFileDownloadClicked(sender, file);
                return;
            }

            FileHelper.ShowFile(Activity as BaseFragmentActivity, path);
        }

        private async void HandleFileDownloadClicked(object sender, DocumentFile file)
        {
            var itemView = sender as FileItemView<DocumentFile>;

            // Items that are loading or already loaded are ignored, so repeated taps start no
            // second download.
            if (itemView.CurrentStatus != FileItemView<DocumentFile>.Status.NotLoaded)
            {
                return;
            }

            try
            {
                string tempFilePath = Path.Combine(DataManager.PathToTemp, file.ServerName);
                // Any leftover temp file under the same server name is deleted before downloading.
                if (File.Exists(tempFilePath))
                {
                    File.Delete(tempFilePath);
                }

                itemView.SetState(FileItemView<DocumentFile>.Status.Loading);

                await DataManager.DocumentsSynchronization.DownloadFile(tempFilePath, file.Url,
                                                                    CancellationToken.None, itemView);

                // The file reaches its final path only after the download has finished.
                File.Move(tempFilePath, DataManager.FilePath(file.ServerName));

                itemView.SetState(FileItemView<DocumentFile>.Status.Loaded);
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the item goes back to NotLoaded so another download
                // can be started.
                LogManager.LogError(LogTag, ex.ToString());
                itemView.SetState(FileItemView<DocumentFile>.Status.NotLoaded);
            }
        }

        private void HandleCancelFileDownloadClicked(object sender, DocumentFile file)
        {
        }
    }
}
