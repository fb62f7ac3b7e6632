/*
 * Shows all scanned pages in a two-column grid and switches between a browsing mode and a
 * selection mode held in the shared view model's ImageListMode. In browsing mode a tap opens
 * ScannedPageFragment for that page with a shared-element transition; in selection mode taps
 * toggle selection and the bottom panel offers select all, unselect, remove and revert.
 * Selection-mode edits end through the view model: Save calls ApplyListEditing, while Cancel and
 * back call CancelListEditing. Whenever the mode or the image list changes, the toolbar, the
 * empty-state text, the bottom panel and the adapter are refreshed together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Utility.Lifecycle;
using Utility.Logger;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ScannedPagesFragment : CustomizableFragment
    {
        private ToolbarTextButtonItem doneButtonItem;
        private ToolbarTextButtonItem saveButtonItem;
        private ToolbarTitleItem titleItem;
        private ToolbarTextButtonItem selectButtonItem;
        private ToolbarTextButtonItem cancelButtonItem;

        private ScannedPagesAdapter adapter;
        private DocumentScannerViewModel viewModel;
        private TextView noDataTextView;
        private LinearLayout bottomActionPanel;
        private Button selectAllBtn;
        private Button unselectBtn;
        private Button removeBtn;
        private Button revertRemovedBtn;

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;
        /// <summary>
        /// Read from the view model each time, so every Update method sees the current mode without
        /// a local copy.
        /// </summary>
        private bool IsSelectionMode => viewModel.ImageListMode == DocumentScannerViewModel.ListMode.Selection;

        public static ScannedPagesFragment NewInstance()
        {
            var fragment = new ScannedPagesFragment();
            return fragment;
        }

        public override IEnumerable<ToolbarBaseItem> LeftButtonItems
        {
            get
            {
                yield return doneButtonItem;
                yield return saveButtonItem;
            }
        }

        public override ToolbarBaseItem TitleItem => titleItem;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                yield return selectButtonItem;
                yield return cancelButtonItem;
            }
        }

        /// <summary>
        /// The status bar takes the same colour as the app bar.
        /// </summary>
        public override int StatusBarColorResId => AppBarColorResId;

        public override int AppBarColorResId => Resource.Color.folders_candidate_delete_background;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Done closes the screen, Select enters selection mode; Save and Cancel serve
            // selection mode, and UpdateToolbar shows one pair at a time.
            doneButtonItem = new ToolbarTextButtonItem("Готово")
            {
                ClickAction = GoBack
            };
            doneButtonItem.SetFontStyle(ToolbarTextButtonItem.FontStyle.Medium);
            
            saveButtonItem = new ToolbarTextButtonItem("Сохранить")
            {
                ClickAction = Save
            };
            saveButtonItem.SetFontStyle(ToolbarTextButtonItem.FontStyle.Medium);
            
            titleItem = ToolbarTitleItem.CreateForDocument();

            selectButtonItem = new ToolbarTextButtonItem("Выбрать")
            {
                ClickAction = Select
            };

            cancelButtonItem = new ToolbarTextButtonItem("Отменить")
            {
                ClickAction = Cancel
            };

            // Requested from a provider bound to the activity, so this is the same instance the
            // page screen reads EditingImage from, and it also serves as the adapter's data
            // source.
            viewModel = VMUtils.Get<DocumentScannerViewModel>(
                new ViewModelProvider(RequireActivity())
            );
            // Both observers run the same full refresh. They use adapter and the views built in
            // OnCreateView, so they must not fire before those exist; adapter itself is assigned
            // only a few lines below.
            viewModel.ObserveImageListMode(this, new LiveDataObserver<DocumentScannerViewModel.ListMode>(listMode =>
            {
                UpdateToolbar();
                UpdateNoDataTextView();
                UpdateBottomActions();
                
                adapter.NotifyDataSetChanged();
            }));
            viewModel.ImagesChanged.Observe(this, new LiveDataObserver<object>(arg =>
            {
                UpdateToolbar();
                UpdateNoDataTextView();
                UpdateBottomActions();

                adapter.NotifyDataSetChanged();
            }));

            // Kept across repeated OnCreate calls on the same instance, so a RecyclerView in the
            // cached view keeps its adapter; the data source is re-pointed every time.
            if (adapter == null)
            {
                adapter = new ScannedPagesAdapter();
            }
            adapter.SetDataSource(viewModel);
        }

        public override View OnCreateView(
            LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view field keeps the layout from an earlier call, which is returned instead of
            // building a second tree.
            if (view != null)
            {
                return view;
            }

            var rootLayout = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };
            rootLayout.SetBackgroundResource(Resource.Color.cardview_dark_background);

            var content = new FrameLayout(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent
                )
                {
                    Weight = 1
                }
            };
            rootLayout.AddView(content);

            var recyclerView = new RecyclerView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent
                )
            };
            recyclerView.AddItemDecoration(new GridItemMarginDecoration()
            {
                GapInDp = 20,
                VerticalOffset = 40
            });
            // Two columns per row.
            recyclerView.SetLayoutManager(new GridLayoutManager(Context, 2));
            recyclerView.SetAdapter(adapter);
            content.AddView(recyclerView);

            // The adapter's IDragAdapter implementation refuses drags in selection mode and
            // applies accepted moves to the view model.
            var itemTouchHelper = new AndroidX.RecyclerView.Widget.ItemTouchHelper(
                new DragByLongClickCallback(DragByLongClickCallback.DragMode.All)
            );
            itemTouchHelper.AttachToRecyclerView(recyclerView);

            // Centred over the grid in the FrameLayout; its visibility is set only by
            // UpdateNoDataTextView.
            noDataTextView = new TextView(Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent
                )
                {
                    Gravity = GravityFlags.Center
                },
                Text = "Страницы удалены",
                TextAlignment = TextAlignment.Center
            };
            noDataTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.shamrock, null));
            noDataTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            noDataTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 14);
            ViewUtil.SetPaddingHorizontal(noDataTextView, GetDimensionInt(Resource.Dimension.page_min_horiz_gap));
            content.AddView(noDataTextView);

            // Sits below the grid; UpdateBottomActions hides it outside selection mode and picks
            // which buttons show inside it.
            bottomActionPanel = new LinearLayout(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent
                ),
                Orientation = Orientation.Horizontal
            };
            bottomActionPanel.SetGravity(GravityFlags.CenterVertical);
            bottomActionPanel.SetBackgroundResource(Resource.Drawable.fill_dark_bottom_feather);
            ViewUtil.SetPaddingHorizontal(bottomActionPanel, ViewUtil.DpToPxInt(4));
            rootLayout.AddView(bottomActionPanel);

            selectAllBtn = CreateActionButton("Выбрать все");
            bottomActionPanel.AddView(selectAllBtn);

            unselectBtn = CreateActionButton("Отменить выбор");
            bottomActionPanel.AddView(unselectBtn);

            // The weighted space pushes remove and revert to the right edge while select all and
            // unselect stay at the left.
            var leftSpace = new Space(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent
                )
                {
                    Weight = 1
                }
            };
            bottomActionPanel.AddView(leftSpace);

            // Created without text; UpdateBottomActions sets it according to whether unselected
            // pages remain.
            removeBtn = CreateActionButton(null);
            bottomActionPanel.AddView(removeBtn);

            revertRemovedBtn = CreateActionButton("Отменить удаление");
            bottomActionPanel.AddView(revertRemovedBtn);

            return view = rootLayout;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            adapter.ItemClick += Adapter_ItemClick;
            selectAllBtn.Click += SelectAllBtn_Click;
            unselectBtn.Click += UnselectBtn_Click;
            removeBtn.Click += RemoveBtn_Click;
            revertRemovedBtn.Click += RevertRemovedBtn_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            adapter.ItemClick -= Adapter_ItemClick;
            selectAllBtn.Click -= SelectAllBtn_Click;
            unselectBtn.Click -= UnselectBtn_Click;
            removeBtn.Click -= RemoveBtn_Click;
            revertRemovedBtn.Click -= RevertRemovedBtn_Click;
        }

        public override bool OnBackPressed()
        {
            // In selection mode back only leaves selection mode, dropping the pending edits
            // through CancelListEditing, and returns false without deferring to the base class.
            if (IsSelectionMode)
            {
                viewModel.CancelListEditing();
                return false;
            }
            return base.OnBackPressed();
        }

        private void GoBack()
        {
            Activity?.OnBackPressedDispatcher.OnBackPressed();
        }

        /// <summary>
        /// Applies the selection-mode edits; if no pages remain afterwards, the screen closes since
        /// there is nothing left to show.
        /// </summary>
        private void Save()
        {
            viewModel.ApplyListEditing();
            if (!viewModel.Images.Any())
            {
                GoBack();
            }
        }

        private void Select()
        {
            viewModel.StartListEditing();
        }

        private void Cancel()
        {
            viewModel.CancelListEditing();
        }

        /// <summary>
        /// Both the TextView minimums and the View minimums are zeroed so the button shrinks to its
        /// text plus padding; the transparent colour is then replaced by the theme's borderless
        /// selectable background for touch feedback without a box.
        /// </summary>
        private Button CreateActionButton(string title)
        {
            var button = new Button(Context)
            {
                Text = title
            };
            button.SetMinWidth(0);
            button.SetMinHeight(0);
            button.SetMinimumWidth(0);
            button.SetMinimumHeight(0);
            button.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            button.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
            button.SetTextColor(GetColor(Resource.Color.teal_200, null));
            button.SetBackgroundColor(Color.Transparent);
            button.SetAllCaps(false);
            ViewUtil.SetPadding(button, ViewUtil.DpToPxInt(12), ViewUtil.DpToPxInt(11));
            var outValue = new TypedValue();
            Context.Theme.ResolveAttribute(Android.Resource.Attribute.SelectableItemBackgroundBorderless, outValue, true);
            button.SetBackgroundResource(outValue.ResourceId);
            return button;
        }

        private void UpdateToolbar()
        {
            // For example, in selection mode the title reads the select-pages text and only Save
            // and Cancel show; in browsing mode Done shows, and Select shows only if Images has at
            // least one page.
            titleItem.SetTitle(IsSelectionMode ? "Выбрать страницы" : "Страницы");
            saveButtonItem.IsVisible = cancelButtonItem.IsVisible = IsSelectionMode;
            doneButtonItem.IsVisible = selectButtonItem.IsVisible = !IsSelectionMode;
            selectButtonItem.IsVisible &= viewModel.Images.Any();
        }

        private void UpdateNoDataTextView()
        {
            // Shown only in selection mode when no page is shown, such as after removing every
            // page; outside selection mode it stays hidden even with zero pages.
            ViewUtil.SetVisibility(noDataTextView, 
                IsSelectionMode && !viewModel.HasShownImages()
            );
        }

        private void UpdateBottomActions()
        {
            if (!IsSelectionMode)
            {
                ViewUtil.MakeGone(bottomActionPanel);
                return;
            }

            // Example: 3 shown pages with 1 selected gives hasUnselected true, so select all and
            // the plain remove label show, remove is enabled at full alpha and revert is hidden.
            // With all 3 selected, unselect and the remove-all label show instead. With no shown
            // pages but Images not empty, only revert shows.
            bool hasShowImages = viewModel.HasShownImages();
            bool hasUnselected = viewModel.HasUnselectedImages();
            ViewUtil.SetVisibility(selectAllBtn, hasShowImages && hasUnselected);
            ViewUtil.SetVisibility(unselectBtn, hasShowImages && !hasUnselected);
            removeBtn.Text = hasUnselected ? "Удалить" : "Удалить все";
            removeBtn.Enabled = viewModel.HasSelectedImages();
            removeBtn.Alpha = removeBtn.Enabled ? 1f : 0.4f;
            ViewUtil.SetVisibility(removeBtn, hasShowImages);
            ViewUtil.SetVisibility(revertRemovedBtn, !hasShowImages && viewModel.Images.Any());
            ViewUtil.MakeVisible(bottomActionPanel);
        }

        private void Adapter_ItemClick(object sender, (int position, View view) e)
        {
            (int position, View view) = e;
            // In selection mode a tap toggles that page and rebinds only its cell, then refreshes
            // the panel's buttons.
            if (IsSelectionMode)
            {
                viewModel.OnImageSelected(position);
                UpdateBottomActions();
                adapter.NotifyItemChanged(position);
            }
            else
            {
                // The tapped image view gets a transition name from its hash code; the same string
                // goes to ScannedPageFragment, whose image view takes it, pairing the two as a
                // shared element.
                var transitionName = view.GetHashCode().ToString();
                view.TransitionName = transitionName;
                if (IsAdded)
                {
                    // EditingImage must be set before the page fragment is added, because its
                    // OnViewCreated reads it and leaves when it is missing. The title is the
                    // 1-based position and the total, so the third of five pages gives "3 из 5".
                    var image = viewModel.GetShownImage(position);
                    viewModel.EditingImage = image;
                    var fragment = ScannedPageFragment.NewInstance(
                        $"{position + 1} из {adapter.ItemCount}",
                        transitionName
                    );
                    FragmentActivity?.AddFragment(fragment, view);
                }
            }
        }

        private void SelectAllBtn_Click(object sender, EventArgs e)
        {
            // Selection changes only the panel and the checkboxes, so the toolbar is not refreshed
            // here.
            viewModel.SelectAllImages();
            UpdateBottomActions();
            adapter.NotifyDataSetChanged();
        }

        private void UnselectBtn_Click(object sender, EventArgs e)
        {
            viewModel.UnselectAllImages();
            UpdateBottomActions();
            adapter.NotifyDataSetChanged();
        }

        private void RemoveBtn_Click(object sender, EventArgs e)
        {
            // Remove and revert also change which pages are shown, so the empty-state text is
            // refreshed along with the panel before the grid is rebound.
            viewModel.RemoveSelectedImages();
            UpdateNoDataTextView();
            UpdateBottomActions();
            adapter.NotifyDataSetChanged();
        }

        private void RevertRemovedBtn_Click(object sender, EventArgs e)
        {
            viewModel.RevertRemovedImages();
            UpdateNoDataTextView();
            UpdateBottomActions();
            adapter.NotifyDataSetChanged();
        }
    }
}
