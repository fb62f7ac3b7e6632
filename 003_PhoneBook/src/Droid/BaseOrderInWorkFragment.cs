using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Orders;
using PhoneBook.Droid.Modules.OrderControl;
using PhoneBook.Droid.Utility;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
    /// <summary>
    /// An opened order: its text, files and voice note, its comments and mark, and the actions of
    /// the bottom panel. Opening it marks the order, the partner's comments and the mark as seen.
    /// Comments and marks being sent are kept in DataManager's sending lists until the server takes
    /// them, so they show here while the screen is reopened.
    /// </summary>
    public abstract class BaseOrderInWorkFragment : BaseUpdatableCollectionFragment<OrderInWorkAdapter>
    {
        private readonly Dictionary<string, CancellationTokenSource> fileDownloadCts = new Dictionary<string, CancellationTokenSource>();

        private bool isTodo;
        private bool isOrderLoaded;
        private bool showBottomLayout = true;

        private View bottomLayout;
        private Button commentButton;
        private Button commentFileButton;
        private OrderFilePicker filePicker;

        protected BaseOrderInWorkFragment()
        {
        }

        /// <summary>
        /// Order, flags and document context live in fields, not in Arguments, so they are lost if
        /// the system recreates the fragment.
        /// </summary>
        protected BaseOrderInWorkFragment(Order order, bool isTodo, bool isOrderLoaded, bool showBottomLayout = true)
        {
            Order = order;
            this.isTodo = isTodo;
            this.isOrderLoaded = isOrderLoaded;
            this.showBottomLayout = showBottomLayout;
        }

        /// <summary>
        /// Raised after an action of this screen changed the order on the server.
        /// </summary>
        public event EventHandler DataChanged;

        public event EventHandler<Order> OrderSeen;

        /// <summary>
        /// Raised with the order as the server sent it again.
        /// </summary>
        public event EventHandler<Order> OrderUpdated;

        /// <summary>
        /// The context the linked document is opened in.
        /// </summary>
        public DocumentContext DocumentContext { get; set; }

        protected Order Order { get; private set; }

        protected abstract string LogTag { get; }

        protected virtual int BackgroundResource => Resource.Color.color_white;

        protected BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        protected Button FirstActionButton { get; private set; }

        protected Button SecondActionButton { get; private set; }

        protected IEnumerable<OrderComment> SendingComments => dataManager.sendingOrderComments.Where(x => x.OrderId == Order.ServerId);

        protected OrderMark SendingMark => dataManager.sendingOrderMarks.LastOrDefault(x => x.OrderId == Order.ServerId);

        protected bool IsSending => Order.Status == OrderStatus.Sending
            || SendingComments.Any(x => x.Status == SendingStatus.Sending)
            || SendingMark?.Status == SendingStatus.Sending;

        protected bool IsWork => Order.Status == OrderStatus.Work;

        protected bool IsCheck => Order.Status == OrderStatus.Check;

        /// <summary>
        /// Shown when the order itself failed to go out; a failed comment or mark is sent again by
        /// a tap on its card.
        /// </summary>
        protected bool IsRetryButtonVisible => Order.Status == OrderStatus.Error;

        /// <summary>
        /// The author comments while the order is on the server and not finished; the executor
        /// writes through the report action instead.
        /// </summary>
        protected bool IsCommentButtonVisible => !isTodo && !IsSending && !string.IsNullOrEmpty(Order.ServerId) && !Order.IsFinished;

        public override string Title => GetText(Resource.String.order_in_work_title);

        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.color_white;

        protected override int LayoutId => Resource.Layout.fragment_order_in_work;

        protected override int SwipeRefreshLayoutId => Resource.Id.order_in_work_swipe_refresh_layout;

        protected override int RecyclerViewId => Resource.Id.order_in_work_recycler_view;

        /// <summary>
        /// A file picked for a comment opens the comment's editor; the comment goes with the file.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            filePicker = new OrderFilePicker(this);
            filePicker.Picked += (s, file) => ShowCommentCreationFr(file.FriendlyName, GetText(Resource.String.order_in_work_comment_hint), file);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (view != null)
            {
                return view;
            }

            view = base.OnCreateView(inflater, container, savedInstanceState);

            bottomLayout = view.FindViewById(Resource.Id.order_in_work_bottom_layout);
            FirstActionButton = view.FindViewById<Button>(Resource.Id.order_in_work_first_action_button);
            FirstActionButton.Click += (s, e) => HandleFirstActionButtonClick();
            SecondActionButton = view.FindViewById<Button>(Resource.Id.order_in_work_second_action_button);
            SecondActionButton.Click += (s, e) => HandleSecondActionButtonClick();
            commentButton = view.FindViewById<Button>(Resource.Id.order_in_work_comment_button);
            commentButton.Text = GetText(Resource.String.order_in_work_comment_action);
            commentButton.Click += (s, e) => ShowCommentCreationFr(
                GetText(Resource.String.order_in_work_comment_action),
                GetText(Resource.String.order_in_work_comment_hint));
            commentFileButton = view.FindViewById<Button>(Resource.Id.order_in_work_comment_file_button);
            commentFileButton.Click += (s, e) => filePicker.Pick();

            Update();

            return view;
        }

        protected override OrderInWorkAdapter CreateAdapter()
        {
            var adapter = new OrderInWorkAdapter();
            adapter.FileClicked += Adapter_FileClicked;
            adapter.FileDownloadClicked += Adapter_FileDownloadClicked;
            adapter.CancelFileDownloadClicked += Adapter_CancelFileDownloadClicked;
            adapter.DocumentLinkClicked += Adapter_DocumentLinkClicked;
            adapter.FailedItemClicked += Adapter_FailedItemClicked;
            return adapter;
        }

        protected override void UpdateData()
        {
            LoadOrder().DoNotAwait();
        }

        /// <summary>
        /// Shows the order, its rows and the bottom panel from the current state.
        /// </summary>
        protected virtual void Update()
        {
            if (view == null)
            {
                return;
            }

            view.SetBackgroundResource(BackgroundResource);

            var comments = Order.Comments.OrderBy(x => x.Date).Concat(SendingComments).ToList();
            var mark = SendingMark ?? OrderMark.CreateNewIfPossible(Order);
            Adapter.SetData(Order, isTodo, dataManager.GetUserGlobalId(), comments, mark);

            ViewUtil.SetVisibility(bottomLayout, showBottomLayout);

            FirstActionButton.Text = GetText(Resource.String.try_again);
            ViewUtil.SetVisibility(FirstActionButton, IsRetryButtonVisible);
            ViewUtil.SetVisibility(SecondActionButton, false);
            ViewUtil.SetVisibility(commentButton, IsCommentButtonVisible);
            ViewUtil.SetVisibility(commentFileButton, IsCommentButtonVisible);
        }

        protected virtual void HandleFirstActionButtonClick()
        {
            if (IsRetryButtonVisible)
            {
                Retry().DoNotAwait();
            }
        }

        protected virtual void HandleSecondActionButtonClick()
        {
        }

        /// <summary>
        /// Opens the text editor; the text saved there goes out as a comment of the order, with the
        /// file if one is given (then the text may be empty).
        /// </summary>
        protected void ShowCommentCreationFr(string title, string hint, OrderFile file = null)
        {
            var fragment = new EditTextFragment.Builder()
                .SetTitle(title)
                .SetHint(hint)
                .SetCanSaveEmptyString(file != null)
                .Create();
            fragment.Saved += (s, text) => SendComment(text, file).DoNotAwait();
            FragmentActivity.AddFragment(fragment);
        }

        private async Task SendComment(string text, OrderFile file)
        {
            var comment = OrderComment.CreateNewComment(Order.ServerId);
            comment.Text = text;
            comment.Date = DateTime.Now;
            if (file != null)
            {
                comment.Files.Add(file);
            }
            dataManager.sendingOrderComments.Add(comment);

            await SendComment(comment);
        }

        /// <summary>
        /// The server answers every mark with an empty reply, so the order is asked again to show
        /// its new status.
        /// </summary>
        protected async Task SendMark(OrderActionType type)
        {
            var mark = OrderMark.CreateNew(Order.ServerId, type);
            mark.Date = DateTime.Now;
            dataManager.sendingOrderMarks.Add(mark);

            await SendMark(mark);
        }

        private async Task SendComment(OrderComment comment)
        {
            comment.Status = SendingStatus.Sending;
            Update();

            try
            {
                // A file already uploaded (the comment failed after it) is not sent again.
                foreach (var file in comment.Files.Where(x => x.IsLocal))
                {
                    var serverName = await dataManager.OrderSynchronization.AttachFileToComment(Order.ServerId, file.LocalPath, file.FriendlyName);
                    File.Move(file.LocalPath, dataManager.FilePath(serverName), true);
                    file.ServerName = serverName;
                    file.LocalPath = null;
                    comment.FilePaths.Add(serverName);
                }
                await dataManager.OrderSynchronization.AddComment(comment, Order.ServerId);
                dataManager.sendingOrderComments.Remove(comment);
                await ReloadOrder();
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());
                comment.Status = SendingStatus.Error;
            }

            Update();
        }

        private async Task SendMark(OrderMark mark)
        {
            mark.Status = SendingStatus.Sending;
            Update();

            try
            {
                var orderId = Order.ServerId;
                switch (mark.Type)
                {
                    case OrderActionType.Cancel:
                        await dataManager.OrderSynchronization.Cancel(orderId);
                        break;
                    case OrderActionType.Approve:
                        await dataManager.OrderSynchronization.Approve(orderId);
                        break;
                    case OrderActionType.Reject:
                        await dataManager.OrderSynchronization.Reject(orderId);
                        break;
                    case OrderActionType.Accepted:
                        await dataManager.OrderSynchronization.CloseWithoutMark(orderId);
                        break;
                }

                dataManager.sendingOrderMarks.Remove(mark);
                await ReloadOrder();
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());
                mark.Status = SendingStatus.Error;
            }

            Update();
        }

        /// <summary>
        /// An order that failed to be created is sent again as a whole.
        /// </summary>
        private async Task Retry()
        {
            var sendTask = OrderSender.Instance.Send(Order);
            Update();
            if (await sendTask)
            {
                DataChanged?.Invoke(this, EventArgs.Empty);
            }

            Update();
        }

        private async Task ReloadOrder()
        {
            Order = await dataManager.OrderSynchronization.GetOrder(Order.ServerId);
            isOrderLoaded = true;
            OrderUpdated?.Invoke(this, Order);
        }

        private async Task LoadOrder()
        {
            try
            {
                // An order that never reached the server is shown as it is.
                if (string.IsNullOrEmpty(Order.ServerId))
                {
                    Update();
                    return;
                }

                if (!isOrderLoaded || SwipeRefreshLayout.Refreshing)
                {
                    await ReloadOrder();
                }

                Update();
                await MarkSeen();
                await DownloadAudioIfNeeded();
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());
            }
            finally
            {
                SwipeRefreshLayout.Refreshing = false;
            }
        }

        /// <summary>
        /// The order, then each unseen comment of the partner, then (for the executor) an unseen
        /// mark. Rows already shown as new fade their label out once the server took the mark.
        /// </summary>
        private async Task MarkSeen()
        {
            var order = Order;
            if (!order.IsSeen)
            {
                var reply = await dataManager.OrderSynchronization.SetOrderSeen(order.ServerId);
                dataManager.SetOrderCounter(reply.NewTodoCount, reply.NewMyCount);
                order.IsSeen = true;
                OrderSeen?.Invoke(this, order);
            }

            foreach (var comment in order.Comments.Where(x => !x.IsSeen && !Adapter.IsMyComment(x)).ToList())
            {
                await dataManager.OrderSynchronization.SetCommentSeen(order.ServerId, comment.ServerId);
                comment.IsSeen = true;
                Adapter.AnimateSeen(comment);
            }

            var mark = OrderMark.CreateNewIfPossible(order);
            if (mark != null && !order.IsMarkSeen && !Adapter.IsMyMark)
            {
                await dataManager.OrderSynchronization.SetMarkSeen(order.ServerId);
                order.IsMarkSeen = true;
            }
        }

        private async Task DownloadAudioIfNeeded()
        {
            if (!Order.HasAudio || string.IsNullOrEmpty(Order.AudioName))
            {
                return;
            }

            var audioPath = dataManager.GetAudioPath(Order.AudioName);
            if (File.Exists(audioPath))
            {
                return;
            }

            // Downloaded beside the final path first, so a broken download leaves no partial
            // recording.
            var tempPath = Path.Combine(dataManager.PathToTemp, Order.AudioName);
            await dataManager.OrderSynchronization.DownloadRecord(tempPath, Order.ServerId, CancellationToken.None);
            File.Move(tempPath, audioPath, true);
            Adapter.UpdateHeader();
        }

        private void Adapter_FailedItemClicked(object sender, object item)
        {
            if (item is OrderComment comment)
            {
                SendComment(comment).DoNotAwait();
            }
            else if (item is OrderMark mark)
            {
                SendMark(mark).DoNotAwait();
            }
        }

        private void Adapter_FileClicked(object sender, OrderFile file)
        {
            var itemView = sender as FileItemView<OrderFile>;
            if (itemView.CurrentStatus == FileItemView<OrderFile>.Status.Loading)
            {
                return;
            }

            var path = file.IsLocal ? file.LocalPath : dataManager.FilePath(file.ServerName);
            // Comment files have no download button, so a tap on a file not on the device
            // downloads it.
            if (!File.Exists(path))
            {
                itemView.SetState(FileItemView<OrderFile>.Status.NotLoaded);
                Adapter_FileDownloadClicked(sender, file);
                return;
            }

            FileHelper.ShowFile(FragmentActivity, path);
        }

        private async void Adapter_FileDownloadClicked(object sender, OrderFile file)
        {
            var itemView = sender as FileItemView<OrderFile>;
            if (itemView.CurrentStatus != FileItemView<OrderFile>.Status.NotLoaded)
            {
                return;
            }

            var cts = new CancellationTokenSource();
            fileDownloadCts[file.ServerName] = cts;

            try
            {
                string tempFilePath = Path.Combine(dataManager.PathToTemp, file.ServerName);
                if (File.Exists(tempFilePath))
                {
                    File.Delete(tempFilePath);
                }

                itemView.SetState(FileItemView<OrderFile>.Status.Loading);

                // Order files carry no comment id; comment files are asked by their comment.
                var comment = Order.Comments.FirstOrDefault(x => x.Files?.Contains(file) == true);
                if (comment == null)
                {
                    await dataManager.OrderSynchronization.DownloadOrderFile(tempFilePath, Order.ServerId, file.ServerName, cts.Token, itemView);
                }
                else
                {
                    await dataManager.OrderSynchronization.DownloadCommentFile(tempFilePath, comment.ServerId, file.ServerName, cts.Token, itemView);
                }

                File.Move(tempFilePath, dataManager.FilePath(file.ServerName), true);
                itemView.SetState(FileItemView<OrderFile>.Status.Loaded);
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());
                itemView.SetState(FileItemView<OrderFile>.Status.NotLoaded);
            }
            finally
            {
                fileDownloadCts.Remove(file.ServerName);
            }
        }

        private void Adapter_CancelFileDownloadClicked(object sender, OrderFile file)
        {
            if (fileDownloadCts.TryGetValue(file.ServerName, out var cts))
            {
                cts.Cancel();
            }
        }

        /// <summary>
        /// The order names its document by the global id; the document screen needs its id.
        /// </summary>
        private async void Adapter_DocumentLinkClicked(object sender, EventArgs e)
        {
            try
            {
                var documentId = await dataManager.DocumentsSynchronization.GetDocumentId(Order.DocumentGlobalId);
                var fragment = DocumentItemFragment.Builder.Create()
                    .SetDocument(documentId)
                    .SetDocumentContext(DocumentContext)
                    .HideLinkedOrders()
                    .HideCreateOrderAction()
                    .Build();
                FragmentActivity.AddFragment(fragment);
            }
            catch (Exception ex)
            {
                LogManager.LogError(LogTag, ex.ToString());
            }
        }
    }
}
