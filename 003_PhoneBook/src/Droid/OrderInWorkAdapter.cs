/*
 * Shows an opened order as a RecyclerView list kept in one list of mixed objects: the order as
 * header, its file list, each comment and the mark. Each row's view type comes from the runtime
 * type of its object. SetData rebuilds the whole list, while AnimateSeen and UpdateHeader refresh
 * single rows. Taps on files, the document link and failed items leave through the adapter's
 * events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core;
using PhoneBook.Core.Orders;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Rows of an opened order: the order itself (who, text, linked document, voice note), its
    /// files, then its comments by date and, last, its mark.
    /// </summary>
    public class OrderInWorkAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// These values are the ints that GetItemViewType returns and OnCreateViewHolder receives
        /// back.
        /// </summary>
        private enum ItemViewType
        {
            Header,
            Files,
            Comment,
            Mark
        }

        /// <summary>
        /// Position 0 holds the Order, then optionally the List&lt;OrderFile&gt;, then the
        /// OrderComments, then at most one OrderMark; GetItemViewType relies on exactly these
        /// types.
        /// </summary>
        private readonly List<object> items = new List<object>();
        /// <summary>
        /// Rows just marked as seen; their "new" label fades out on the next bind.
        /// </summary>
        private readonly HashSet<object> justSeenItems = new HashSet<object>();

        private Order order;
        /// <summary>
        /// True when the user is the executor: the header then names the author, and the mark is
        /// not the user's.
        /// </summary>
        private bool isTodo;
        /// <summary>
        /// Compared with comment authors to tell the user's own comments apart.
        /// </summary>
        private string userServerId;

        public event EventHandler<OrderFile> FileClicked;
        public event EventHandler<OrderFile> FileDownloadClicked;
        public event EventHandler<OrderFile> CancelFileDownloadClicked;
        public event EventHandler DocumentLinkClicked;
        /// <summary>
        /// A tap on a comment or mark that failed to go out.
        /// </summary>
        public event EventHandler<object> FailedItemClicked;

        public override int ItemCount => items.Count;

        /// <summary>
        /// Comments without an author are the ones being sent from this device, so they are the
        /// user's own.
        /// </summary>
        public bool IsMyComment(OrderComment comment) => comment.Author == null || comment.Author.ServerId == userServerId;

        /// <summary>
        /// Marks are set by the order's author.
        /// </summary>
        public bool IsMyMark => !isTodo;

        public void SetData(Order order, bool isTodo, string userServerId, IEnumerable<OrderComment> comments, OrderMark mark)
        {
            this.order = order;
            this.isTodo = isTodo;
            this.userServerId = userServerId;

            items.Clear();
            items.Add(order);
            // A null or empty file list adds no files row, so comments start at position 1 instead
            // of 2.
            if (order.Files?.Any() == true)
            {
                items.Add(order.Files);
            }

            // A null comments sequence throws here.
            items.AddRange(comments);
            if (mark != null)
            {
                items.Add(mark);
            }

            // Redraws every row; justSeenItems is not cleared, so an item marked just before still
            // animates when it is next bound.
            NotifyDataSetChanged();
        }

        public void AnimateSeen(object item)
        {
            // An item not currently in the list is ignored and is not remembered for later.
            var position = items.IndexOf(item);
            if (position < 0)
            {
                return;
            }

            justSeenItems.Add(item);
            NotifyItemChanged(position);
        }

        public void UpdateHeader()
        {
            // Once SetData has run, position 0 always holds the order; before that the list is
            // empty and nothing is refreshed.
            if (items.Any())
            {
                NotifyItemChanged(0);
            }
        }

        public override int GetItemViewType(int position)
        {
            // Any object not matched by the first three cases is treated as a mark.
            return (int)(items[position] switch
            {
                Order => ItemViewType.Header,
                List<OrderFile> => ItemViewType.Files,
                OrderComment => ItemViewType.Comment,
                _ => ItemViewType.Mark
            });
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var inflater = LayoutInflater.From(parent.Context);
            switch ((ItemViewType)viewType)
            {
                case ItemViewType.Header:
                    var headerHolder = new OrderMicRecordViewHolder(inflater.Inflate(Resource.Layout.item_order_in_work_header, parent, false));
                    headerHolder.NeedToHideSubtitleWhenNoText = true;
                    return headerHolder;
                case ItemViewType.Files:
                    // The files row is built in code rather than inflated, and its file events are
                    // wired once per created view.
                    var filesView = new OrderFilesView(parent.Context);
                    SubscribeFileEvents(filesView);
                    return new BaseViewHolder<OrderFilesView>(filesView);
                case ItemViewType.Comment:
                    var commentHolder = new OrderCommentCardViewHolder(inflater.Inflate(Resource.Layout.item_order_comment_card, parent, false));
                    // The card's own sender is passed on, not the adapter.
                    commentHolder.FileClicked += (s, f) => FileClicked?.Invoke(s, f);
                    commentHolder.FileDownloadClicked += (s, f) => FileDownloadClicked?.Invoke(s, f);
                    commentHolder.CancelFileDownloadClicked += (s, f) => CancelFileDownloadClicked?.Invoke(s, f);
                    SubscribeFailedItemClick(commentHolder);
                    return commentHolder;
                default:
                    var markHolder = new OrderMarkCardViewHolder(inflater.Inflate(Resource.Layout.item_order_mark_card, parent, false));
                    SubscribeFailedItemClick(markHolder);
                    return markHolder;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            switch (holder)
            {
                case OrderMicRecordViewHolder headerHolder:
                    BindHeader(headerHolder);
                    break;
                case BaseViewHolder<OrderFilesView> filesHolder:
                    filesHolder.ItemView.SetData((List<OrderFile>)item);
                    break;
                case OrderCommentCardViewHolder commentHolder:
                    var comment = (OrderComment)item;
                    var isMyComment = IsMyComment(comment);
                    // The partner's reading of one's own comments is known only for the order as a
                    // whole.
                    var isSeen = isMyComment ? order.IsSeenByPartner : comment.IsSeen && !justSeenItems.Contains(item);
                    // For example, another user's comment that is seen and was just passed to
                    // AnimateSeen binds with isSeen false, so it still shows as new while the fade
                    // starts.
                    commentHolder.SetData(comment, isMyComment, isSeen);
                    break;
                case OrderMarkCardViewHolder markHolder:
                    markHolder.SetData((OrderMark)item, IsMyMark);
                    break;
            }

            // The item leaves justSeenItems on whatever holder binds it, so the fade runs once;
            // only comment and mark cards play it.
            if (justSeenItems.Remove(item) && holder is BaseOrderCommentCardViewHolder cardHolder)
            {
                cardHolder.StartSeenIndicatorAnim();
            }
        }

        private void BindHeader(OrderMicRecordViewHolder holder)
        {
            // With isTodo set the partner is the author, otherwise the executor. Without a partner
            // the title has no name, so a due date makes it start with the comma.
            var partner = isTodo ? order.Author : order.Executor;
            var title = partner == null ? string.Empty : (isTodo ? "От: " : "Кому: ") + partner.ShortName;
            if (order.DueDate.HasValue)
            {
                title += $", срок {order.DueDate.Value:dd.MM.yyyy}";
            }

            holder.TitleText = title;
            holder.SubtitleText = order.Text;

            if (string.IsNullOrEmpty(order.DocumentGlobalId))
            {
                holder.ClearDocumentLink();
            }
            else
            {
                // A missing document number shows as empty text rather than null.
                holder.SetDocumentLink(order.DocumentNum ?? string.Empty, order.DocumentRDate, () => DocumentLinkClicked?.Invoke(this, EventArgs.Empty));
            }

            // The voice note is shown once its recording is on the device.
            var audioPath = order.HasAudio ? DataManager.Instance.GetAudioPath(order.AudioName) : null;
            // HasAudio false and a recording that is not yet on disk both hide the audio.
            if (audioPath != null && File.Exists(audioPath))
            {
                holder.ShowAudio(audioPath, order.RecognizedAudioText);
            }
            else
            {
                holder.HideAudio();
            }
        }

        private void SubscribeFailedItemClick(BaseOrderCommentCardViewHolder holder)
        {
            holder.ItemView.Click += (s, e) =>
            {
                // A click on a row that is being removed or laid out has no position and is
                // ignored.
                if (holder.BindingAdapterPosition == RecyclerView.NoPosition)
                    return;
                var item = items[holder.BindingAdapterPosition];
                // Only comment and mark cards subscribe here, so any item that is not a comment is
                // cast to a mark.
                var status = item is OrderComment comment ? comment.Status : ((OrderMark)item).Status;
                if (status == SendingStatus.Error)
                {
                    FailedItemClicked?.Invoke(this, item);
                }
            };
        }

        /// <summary>
        /// The file view itself is passed on as the sender.
        /// </summary>
        private void SubscribeFileEvents(OrderFilesView filesView)
        {
            filesView.FileClicked += (s, f) => FileClicked?.Invoke(s, f);
            filesView.FileDownloadClicked += (s, f) => FileDownloadClicked?.Invoke(s, f);
            filesView.CancelFileDownloadClicked += (s, f) => CancelFileDownloadClicked?.Invoke(s, f);
        }
    }
}
