using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.Orders;
using PhoneBook.Droid.Utility;
using Utility;

namespace PhoneBook.Droid.Modules.OrderControl.Creation
{
    /// <summary>
    /// The screen that makes a new order: given to an employee or fixed for oneself, its text or
    /// voice note, its files, an optional deadline and, when opened from a document, that
    /// document. Sending hands the order to SaveOrder, whose subscriber sends it, and closes the
    /// screen.
    /// </summary>
    public class OrderCreationFragment : CustomizableFragment
    {
        /// <summary>
        /// Kept in fields only, like the other screens opened with objects, so they are lost if
        /// the system recreates the fragment.
        /// </summary>
        private FullDocument document;
        private DocumentContext documentContext;

        private OrderUser executor;
        private readonly List<OrderFile> files = new List<OrderFile>();
        private string audioName;
        private WavRecorder recorder;
        private OrderFilePicker filePicker;

        private OrderTypeSelectionView typeSelectionView;
        private OrderTitleSubtitleViewHolder executorViewHolder;
        private OrderTextAudioPanel textPanel;
        private OrderFilesView filesView;
        private DatePickerViewHolder deadlineViewHolder;
        private Button sendButton;

        public event EventHandler<Order> SaveOrder;

        public static OrderCreationFragment NewInstance()
        {
            return new OrderCreationFragment();
        }

        public static OrderCreationFragment NewInstance(FullDocument document, DocumentContext documentContext)
        {
            return new OrderCreationFragment
            {
                document = document,
                documentContext = documentContext
            };
        }

        public OrderCreationFragment()
        {
        }

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        public override bool IsAppBarVisible => false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            filePicker = new OrderFilePicker(this);
            filePicker.Picked += (_, file) =>
            {
                files.Add(file);
                filesView.SetData(files, true);
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is kept across calls, so its listeners are attached only once.
            if (view != null)
            {
                return view;
            }

            view = inflater.Inflate(Resource.Layout.fragment_order_creation, container, false);

            var headerView = view.FindViewById<HeaderView>(Resource.Id.order_creation_header_view);
            headerView.Title = GetText(Resource.String.order_creation_title);
            headerView.Close += (_, _) => Activity.OnBackPressed();

            typeSelectionView = view.FindViewById<OrderTypeSelectionView>(Resource.Id.order_creation_type_view);
            typeSelectionView.ValueChanged += (_, _) => UpdateExecutorVisibility();

            executorViewHolder = new OrderTitleSubtitleViewHolder(view.FindViewById(Resource.Id.order_creation_executor_layout))
            {
                TitleText = GetText(Resource.String.order_creation_executor)
            };
            executorViewHolder.Click += HandleExecutorClick;

            textPanel = view.FindViewById<OrderTextAudioPanel>(Resource.Id.order_creation_text_panel);
            textPanel.TextChanged += (_, _) => UpdateSendButtonState();
            textPanel.RecordAudio += HandleRecordAudio;
            textPanel.DeleteAudio += HandleDeleteAudio;
            if (document != null)
            {
                textPanel.SetDocumentLink(document.Number, document.RegDate, OpenDocument);
            }

            filesView = view.FindViewById<OrderFilesView>(Resource.Id.order_creation_files_view);
            filesView.FileDeleteClicked += (_, file) =>
            {
                files.Remove(file);
                filesView.SetData(files, true);
            };
            var addFileButton = view.FindViewById<Button>(Resource.Id.order_creation_add_file_button);
            addFileButton.Click += (_, _) => filePicker.Pick();

            deadlineViewHolder = new DatePickerViewHolder(view.FindViewById(Resource.Id.order_creation_deadline_layout), GetText(Resource.String.lbl_deadline_period))
            {
                MinimumDate = DateTime.Today
            };

            sendButton = view.FindViewById<Button>(Resource.Id.order_creation_send_button);
            sendButton.Text = GetText(Resource.String.order_creation_send);
            sendButton.Click += (_, _) => Send();

            UpdateExecutorVisibility();

            return view;
        }

        private void UpdateExecutorVisibility()
        {
            ViewUtil.SetVisibility(executorViewHolder.ItemView, !typeSelectionView.IsIncomingOrder);
            UpdateSendButtonState();
        }

        /// <summary>
        /// An order needs its text or voice note, and an order to an employee needs the employee;
        /// nothing is sent while the microphone records.
        /// </summary>
        private void UpdateSendButtonState()
        {
            sendButton.Enabled = recorder == null
                && (!string.IsNullOrWhiteSpace(textPanel.Text) || audioName != null)
                && (typeSelectionView.IsIncomingOrder || executor != null);
        }

        /// <summary>
        /// The microphone records from one tap to the next; the recording then shows in the panel
        /// and goes with the order as its voice note.
        /// </summary>
        private async void HandleRecordAudio(object sender, EventArgs e)
        {
            if (recorder == null)
            {
                audioName = Guid.NewGuid() + ".wav";
                recorder = new WavRecorder();
                recorder.Start(dataManager.GetAudioPath(audioName));
                Toast.MakeText(Context, "Идёт запись. Нажмите на микрофон ещё раз, чтобы закончить", ToastLength.Long).Show();
                UpdateSendButtonState();
                return;
            }

            await recorder.Stop();
            recorder = null;
            textPanel.SetAudio(dataManager.GetAudioPath(audioName), null);
            UpdateSendButtonState();
        }

        private void HandleDeleteAudio(object sender, EventArgs e)
        {
            File.Delete(dataManager.GetAudioPath(audioName));
            audioName = null;
            textPanel.ClearAudio();
            UpdateSendButtonState();
        }

        /// <summary>
        /// Leaving the screen while the microphone records stops it.
        /// </summary>
        public override void OnDestroy()
        {
            recorder?.Stop().DoNotAwait();
            base.OnDestroy();
        }

        private void HandleExecutorClick(object sender, EventArgs e)
        {
            var fragment = OrderProfileSearchFragment.NewInstance(executorViewHolder.TitleText);
            fragment.UserSelected += (_, user) =>
            {
                executor = user;
                executorViewHolder.SubtitleText = user.ShortName;
                UpdateSendButtonState();
            };

            FragmentActivity.ShowDialogFragment(fragment, "alertDialog");
        }

        private void OpenDocument()
        {
            var documentFragment = DocumentItemFragment.Builder.Create()
                .SetDocument(document.ServerId)
                .SetDocumentContext(documentContext)
                .SetIsContentOnlyMode()
                .Build();
            FragmentActivity.AddFragment(documentFragment);
        }

        /// <summary>
        /// An order fixed for oneself has no executor: that is how it is told from an order to an
        /// employee, and the server makes its author the executor. The author is the user, so the
        /// order can be listed while it is being sent.
        /// </summary>
        private void Send()
        {
            var user = dataManager.GetUserData();

            var order = Order.CreateNewOrder();
            order.Author = new OrderUser
            {
                ServerId = dataManager.MyUserId,
                Fio = user?.Fio,
                ShortName = user?.ShortName
            };
            order.Text = textPanel.Text;
            order.DueDate = deadlineViewHolder.SelectedDate;
            order.AudioName = audioName;
            order.HasAudio = audioName != null;
            // The voice note is not recognized on the device, so there is nothing for the sender
            // to wait for.
            order.RecognitionTask = Task.CompletedTask;
            order.Files = files;

            if (!typeSelectionView.IsIncomingOrder)
            {
                order.Executor = executor;
                order.ToServerId = executor.ServerId;
            }

            if (document != null)
            {
                order.DocumentGlobalId = document.GlobalId;
                order.DocumentNum = document.Number;
                order.DocumentRDate = document.RegDate;
            }

            HideKeyboard();
            SaveOrder?.Invoke(this, order);
            Activity.OnBackPressed();
        }
    }
}
