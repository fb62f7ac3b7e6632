/*
 * Runs the file-selection step of document creation. It lists the chosen files through a
 * FilesAdapter, adds files picked in the system content picker, and toggles an auto-fill option.
 * The state lives in a ViewModel obtained from the parent fragment, and that ViewModel also serves
 * as the adapter's file source; in return, this fragment gives the adapter view holders from its
 * RecyclerView. Adapter changes and LiveData events are passed on to the parent
 * DocCreationFragment so it can refresh its UI, and the next step is a PagesFragment.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Core.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Droid.Feature.UserFolder;
using PhoneBook.Droid.Modules.DocCreation.Facades;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Utility.Lifecycle;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Files
{
    public class FilesFragment : BaseFragment, IContentFragment, FilesAdapter.IAdapterCallback, IActivityResultCallback
    {
        /// <summary>
        /// Turns off scrolling in both directions, leaving scrolling of the list to the enclosing
        /// NestedScrollView.
        /// </summary>
        private class CustomLinearLayoutManager : LinearLayoutManager
        {
            public CustomLinearLayoutManager(Context? context) : base(context)
            {

            }

            public override bool CanScrollHorizontally()
            {
                return false;
            }

            public override bool CanScrollVertically()
            {
                return false;
            }
        }

        private ViewModel viewModel;
        private FilesAdapter filesAdapter;
        private SimpleAdapterDataObserver adapterDataObserver;
        private ActivityResultLauncher fileResultLauncher;

        //UI Elements
        AutoPanel autoPanel;
        RecyclerView recyclerView;
        Button addFileButton;

        /// <summary>
        /// As a content step, this is never the last step and never allows going back. Its action
        /// button is enabled only once the ViewModel holds at least one file.
        /// </summary>
        bool IContentFragment.IsLast => false;
        string IContentFragment.ActionButtonText => "Далее";
        bool IContentFragment.CanBack => false;
        bool IContentFragment.ActionButtonEnabled => viewModel.Files.Any();

        /// <summary>
        /// This step makes no checks, so validation always passes.
        /// </summary>
        Task<bool> IContentFragment.ValidateData()
        {
            return Task.FromResult(true);
        }

        Fragment? IContentFragment.GetNextFragment()
        {
            return new Pages.PagesFragment();
        }

        void IContentFragment.OnFragmentSet()
        {

        }

        void IContentFragment.UpdateFragmentData()
        {

        }

        RecyclerView.ViewHolder? FilesAdapter.IAdapterCallback.GetViewHolder(int position)
        {
            // Returns null when the view has not been built yet or when no holder is laid out at
            // that position.
            return recyclerView?.FindViewHolderForAdapterPosition(position);
        }

        void IActivityResultCallback.OnActivityResult(Java.Lang.Object? p0)
        {
            // Only successful results are handled, so a cancelled picker changes nothing.
            if (p0 is ActivityResult result && result.ResultCode == (int)Android.App.Result.Ok)
            {
                // A multi-file pick arrives as ClipData with one URI per item, while a single pick
                // comes in Data.
                if (result.Data.ClipData != null)
                {
                    var clipData = result.Data.ClipData;
                    for (int i = 0; i < clipData.ItemCount; i++)
                    {
                        var uri = clipData.GetItemAt(i).Uri;
                        viewModel.AddFileFromUri(Context, uri);
                    }
                }
                else if (result.Data.Data != null)
                {
                    var uri = result.Data.Data;
                    viewModel.AddFileFromUri(Context, uri);
                }
                // A full refresh, which also clears any open delete button in the adapter.
                filesAdapter.NotifyDataSetChanged();
            }
        }

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The ViewModel comes from the parent fragment's provider, so this fragment shares its
            // instance with the parent.
            viewModel = VMUtils.Get<ViewModel>(new ViewModelProvider(base.RequireParentFragment()));
            // Observed with this fragment as the lifecycle owner, so values arrive only while it
            // is started. That is after OnCreateView has built autoPanel.
            viewModel.AutocompleteLD.Observe(this, new LiveDataObserver<bool>(
                (autocomplete) =>
                {
                    autoPanel.IsAutoEnabled = autocomplete;
                    filesAdapter.NotifyDataSetChanged();
                }));
            // On a page-loading error, the parent refreshes first and then the error dialog is
            // shown.
            viewModel.LoadingPagesErrorLE.Observe(this, new LiveDataObserver<object>(
                (item) =>
                {
                    if (ParentFragment is DocCreationFragment parentFragment)
                    {
                        parentFragment.UpdateUI();
                    }
                    ShowError();
                }));
            // The adapter and its data observer are created only when absent and then kept. The
            // source and callback are attached again on every OnCreate.
            if (filesAdapter == null)
            {
                filesAdapter = new FilesAdapter();
                adapterDataObserver = new SimpleAdapterDataObserver();
            }
            filesAdapter.SetFilesCallback(viewModel);
            filesAdapter.SetCallback(this);
            // Registered in OnCreate because activity-result launchers must be registered before
            // the fragment is started.
            fileResultLauncher = RegisterForActivityResult(new ActivityResultContracts.StartActivityForResult(), this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            // The view is built once and reused, so later calls return the same hierarchy along
            // with its state.
            if (view != null)
                return view;

            var scrollView = new NestedScrollView(Context);
            var container_layout = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            scrollView.AddView(container_layout);

            //Create step one label
            var stepOneLabel = UIFactory.CreateStepTextView(Context);
            stepOneLabel.Text = "Шаг 1.\nЗагрузите файлы и при необходимости снимите отметку \"Создать страницы\". Страницы будут созданы из файлов в том порядке, в котором вы их прикрепили.";
            stepOneLabel.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            {
                LeftMargin = DimensionExtension.GetDimensionInt(this.Resources, Resource.Dimension.padding_standart_2),
                TopMargin = 8f.DpToPxInt(),
                RightMargin = DimensionExtension.GetDimensionInt(this.Resources, Resource.Dimension.padding_standart_2)
            };
            container_layout.AddView(stepOneLabel);

            //Create auto panel
            autoPanel = new AutoPanel(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
                {
                    LeftMargin = DimensionExtension.GetDimensionInt(this.Resources, Resource.Dimension.padding_standart_2),
                    TopMargin = 8f.DpToPxInt(),
                    RightMargin = DimensionExtension.GetDimensionInt(this.Resources, Resource.Dimension.padding_standart_2),
                    BottomMargin = 8f.DpToPxInt()
                },
                IsAutoEnabled = viewModel.AutocompleteLD.Value
            };
            container_layout.AddView(autoPanel);
            // The auto panel is shown only when the document parameters enable auto filling.
            ViewUtil.SetVisibility(autoPanel, dataManager.CreateDocumentParams.AutoFiller);


            //Create RecyclerView with files
            recyclerView = new RecyclerView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            };
            recyclerView.AddItemDecoration(new ItemMarginDecoration());
            recyclerView.SetLayoutManager(new CustomLinearLayoutManager(Context));
            recyclerView.SetAdapter(filesAdapter);
            container_layout.AddView(recyclerView);
            var itemTouchHelper = new AndroidX.RecyclerView.Widget.ItemTouchHelper(new DragByLongClickCallback());
            itemTouchHelper.AttachToRecyclerView(recyclerView);

            //Add File button
            var addIconDrawable = ViewUtil.GetColoredDrawable(Resource.Drawable.icon_feather_add, ViewUtil.GetColor(Resource.Color.accentColor));
            var addIconTextTile = ViewUtil.GetTextFormattedWithIcon("Добавить файл", addIconDrawable, true);
            addFileButton = UIFactory.CreateButton(Context, Resource.Style.Button_Outline);
            addFileButton.TextFormatted = addIconTextTile;
            addFileButton.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent)
            {
                LeftMargin = DimensionExtension.GetDimensionInt(this.Resources, Resource.Dimension.padding_standart_2),
                TopMargin = 8f.DpToPxInt(),
                RightMargin = DimensionExtension.GetDimensionInt(this.Resources, Resource.Dimension.padding_standart_2),
                BottomMargin = 8f.DpToPxInt()
            };
            container_layout.AddView(addFileButton);
            return view = scrollView;
        }

        /// <summary>
        /// These subscriptions mirror UnsubscribeEvents one for one. The adapter observer is
        /// registered at the same time its Changed handler is attached.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            autoPanel.ValueChanged += AutoPanel_ValueChanged;
            addFileButton.Click += AddFileButton_Click;
            filesAdapter.RegisterAdapterDataObserver(adapterDataObserver);
            adapterDataObserver.Changed += AdapterDataObserver_Changed;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            autoPanel.ValueChanged -= AutoPanel_ValueChanged;
            addFileButton.Click -= AddFileButton_Click;
            filesAdapter.UnregisterAdapterDataObserver(adapterDataObserver);
            adapterDataObserver.Changed -= AdapterDataObserver_Changed;
        }

        private void ShowError()
        {
            var alertDialog = new AlertDialogFragment("Ошибка создания страниц", "Убедитесь, что из выбранных файлов могут быть созданы страницы. Снимите отметку \"Создать страницы\" с файлов неподдерживаемых форматов", "Закрыть");
            (Activity as BaseFragmentActivity)?.ShowDialogFragment(alertDialog, "alertDialog");
        }

        private void AutoPanel_ValueChanged(object? sender, EventArgs e)
        {
            // Writing the LiveData fires the observer set up in OnCreate, which applies the value
            // back to the panel and refreshes the list.
            viewModel.AutocompleteLD.SetValue(autoPanel.IsAutoEnabled);
        }

        private void AddFileButton_Click(object? sender, EventArgs e)
        {
            // Asks the system picker for content of any type, allowing several files at once and
            // only files that are available locally.
            var intent = new Intent(Intent.ActionGetContent)
            .SetType("*/*")
            .PutExtra(Intent.ExtraAllowMultiple, true)
            .PutExtra(Intent.ExtraLocalOnly, true);
            fileResultLauncher.Launch(intent);
        }

        private void AdapterDataObserver_Changed(object? sender, EventArgs e)
        {
            // Any change to the adapter's data asks the parent to refresh. This matters because
            // ActionButtonEnabled depends on whether any files remain.
            if (ParentFragment is DocCreationFragment parentFragment)
            {
                parentFragment.UpdateUI();
            }
        }
    }
}
