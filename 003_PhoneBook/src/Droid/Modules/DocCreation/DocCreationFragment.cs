/*
 * Hosts a multi-step document-project wizard: it builds its own top bar, content container and
 * bottom buttons in code, and swaps step fragments into the container through the child fragment
 * manager. Each step implements IContentFragment, and UpdateUI reads it to set the back button and
 * action button. The action button validates the current step and then either opens the next step
 * on the back stack or, on the last step, saves and sends the approval list through the shared
 * ViewModel. A field-highlights panel, a translucent blur overlay and a loader sit above the
 * content. Leaving goes through confirmation dialogs and Dismiss, which arms the flag checked by
 * OnBackPressed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.Lifecycle;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Core.BusinessLayer.Model.Documents.DocCreation;
using PhoneBook.Droid.Modules.DocCreation.Content.Files;
using PhoneBook.Droid.Modules.DocCreation.Content.RKD;
using PhoneBook.Droid.Modules.DocCreation.UIComponents;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Utility.Bindings;
using PhoneBook.Droid.Utility.Lifecycle;
using PhoneBook.Droid.Views;
using Fragment = AndroidX.Fragment.App.Fragment;
using Resource = PhoneBook.Droid.Resource;
using Exception = System.Exception;
using Utility;
using Android.Text.Style;
using Android.Graphics.Drawables;
using Android.Util;
using PhoneBook.Core.Utility.BindingExtensions;
using PhoneBook.Droid.Modules.DocCreation.Content;
using UIFactory = PhoneBook.Droid.Modules.DocCreation.UIComponents.UIFactory;
using Logger = Utility.Logger;

namespace PhoneBook.Droid.Modules.DocCreation
{
    public class DocCreationFragment : CustomizableFragment
    {
        #region Constants

        /// <summary>
        /// Tag under which every step fragment is placed, so GetCurrentFragment can find whichever
        /// step is currently shown.
        /// </summary>
        private const string contentFragmentTag = "currentFragment";

        /// <summary>
        /// Id given to the code-built content FrameLayout, because fragment transactions need a
        /// container id to replace into.
        /// </summary>
        private const int containerId = 0x7B; // Just a random id for dynamically created container.

        // Ключи агрументов фрагмента
        private const string documentServerIdArgKey = "documentServerIdArg";
        private const string documentCategoryArgKey = "documentCategoryArg";
        private const string documentCategoryNameArgKey = "documentCategoryNameArg";
        private const string documentPageCountArgKey = "documentPageCountArg";
        private const string documentNumberArgKey = "documentNumberArg";
        private const string filePathArgKey = "filePathArg";

        private const string LogTag = nameof(DocCreationFragment);

        #endregion

        #region Public methods
        public static DocCreationFragment NewInstance()
        {
            return new DocCreationFragment();
        }
        // Метод для внесения данных из открытого документа
        public static DocCreationFragment NewInstance(FullDocument document)
        {
            // A freshly constructed fragment has no Arguments, so a Bundle is created before the
            // document values are stored.
            var fragment = NewInstance();

            if (fragment.Arguments == null)
                fragment.Arguments = new Bundle();

            // These keys are read back in OnCreate; the server id is the trigger there, and the
            // category, name and page count are only copied when it is non-empty.
            fragment.Arguments.PutString(documentServerIdArgKey, document.ServerId);
            fragment.Arguments.PutInt(documentCategoryArgKey, (int)document.Category);
            fragment.Arguments.PutString(documentCategoryNameArgKey, document.CategoryName);
            fragment.Arguments.PutInt(documentPageCountArgKey, document.PageCount);
            fragment.Arguments.PutString(documentNumberArgKey, document.Number);

            return fragment;
        }
        // для создания проекта из отсканированных страниц
        public static DocCreationFragment NewInstance(string filePath)
        {
            // Arguments are created here just like the document overload, because the new instance
            // has none.
            var fragment = NewInstance();

            if (fragment.Arguments == null)
                fragment.Arguments = new Bundle();

            fragment.Arguments.PutString(filePathArgKey, filePath);
            return fragment;
        }
        
        #endregion

        /// <summary>
        /// Cast with as, so this is null when the host activity is not a BaseFragmentActivity; the
        /// Alert and dialog calls below go through it.
        /// </summary>
        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        #region Life cycle

        public DocCreationFragment() { }

        /// <summary>
        /// The fragment builds its own top bar with a title and close button in OnCreateView and
        /// reports false here.
        /// </summary>
        public override bool IsAppBarVisible => false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The ViewModel comes from a ViewModelProvider scoped to this fragment, so values
            // copied into it below are kept while the provider returns the same instance.
            viewModel = VMUtils.Get<ViewModel>(new ViewModelProvider(this));

            // Each argument group is removed after being copied, so a later OnCreate with the same
            // Arguments bundle does not apply it again; this matters most for the scanned file,
            // which would otherwise be added a second time.
            string documentId = Arguments?.GetString(documentServerIdArgKey);
            if (!string.IsNullOrEmpty(documentId))
            {
                viewModel.DocumentId = documentId;
                // GetInt returns 0 for a missing key, so the category is always a value here and
                // never null.
                viewModel.Category = (DocumentCategory?)Arguments.GetInt(documentCategoryArgKey);
                viewModel.CategoryName = Arguments.GetString(documentCategoryNameArgKey);
                viewModel.PageCount = Arguments.GetInt(documentPageCountArgKey);

                Arguments.Remove(documentServerIdArgKey);
                Arguments.Remove(documentCategoryArgKey);
                Arguments.Remove(documentCategoryNameArgKey);
                Arguments.Remove(documentPageCountArgKey);
            }

            // The document number is read on its own, so it is applied even when no server id was
            // passed.
            string documentNumber = Arguments?.GetString(documentNumberArgKey);
            if (!string.IsNullOrEmpty(documentNumber))
            {
                viewModel.DocumentNumber = documentNumber;
                Arguments.Remove(documentNumberArgKey);
            }

            var filePath = Arguments?.GetString(filePathArgKey);
            // The scanned file is imported only when the path is set and the file still exists;
            // otherwise the argument is left as it is.
            if (filePath != null && File.Exists(filePath))
            {
                viewModel.AddFileFromInternalStorage(filePath, "Отсканированные страницы");
                Arguments.Remove(filePathArgKey);
            }

            // Page updates are forwarded to the highlights panel only while it is visible; when it
            // is hidden, ShowFieldHighlights re-supplies the ViewModel as its page source.
            viewModel.PageUpdatedLE.Observe(this, new LiveDataObserver<int>(pageIndex => {
                if (ViewUtil.IsVisible(fieldHighlightsPanel))
                    fieldHighlightsPanel.OnPageUpdated(pageIndex);
            }));

            viewModel.PageRangeUpdatedLE.Observe(this, new LiveDataObserver<(int fromPageIndex, int toPageIndex)>(range => {
                if (ViewUtil.IsVisible(fieldHighlightsPanel))
                    fieldHighlightsPanel.OnPageRangeUpdated(range.fromPageIndex, range.toPageIndex);
            }));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The built layout is cached in view and returned as it is, so a repeated call keeps
            // the same views and their state instead of building new ones.
            if (view != null)
                return view;

            // RootLayout
            FrameLayout rootLayout = new FrameLayout(Context);

            LinearLayout childRootLayout = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical,
                LayoutParameters = new ViewGroup.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent)
            };
            // Children of rootLayout are stacked in the order they are added: the main column
            // first, then the highlights panel, the blur overlay and the loader on top.
            rootLayout.AddView(childRootLayout);

            // TopbarLayout
            LinearLayout topbarLayout = new LinearLayout(Context)
            {
                Orientation = Orientation.Horizontal,
                LayoutParameters = new ViewGroup.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent)
            };

            ViewUtil.SetPaddingVertical(topbarLayout, ViewUtil.DpToPxInt(4));
            childRootLayout.AddView(topbarLayout);

            TextView titleTextView = new TextView(Context)
            {
                Text = "Новый проект документа",
                Ellipsize = TextUtils.TruncateAt.End,
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent)
                {
                    Gravity = GravityFlags.CenterVertical,
                    LeftMargin = Resources.GetDimensionInt(Resource.Dimension.default_left_right_margins),
                    RightMargin = ViewUtil.DpToPxInt(8),
                    Weight = 1,
                }
            };
            titleTextView.SetSingleLine();
            titleTextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            titleTextView.SetTextSize(ComplexUnitType.Sp, 24);
            titleTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.black2));

            topbarLayout.AddView(titleTextView);

            dismissButton = new ImageButton(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent)
                {
                    Gravity = GravityFlags.CenterVertical,
                    RightMargin = ViewUtil.DpToPxInt(8),
                }
            };
            dismissButton.SetImageResource(Resource.Drawable.ic_close_button);
            ViewUtil.SetPadding(dismissButton, ViewUtil.DpToPxInt(6));
            dismissButton.SetBackgroundResource(Android.Resource.Color.Transparent);

            topbarLayout.AddView(dismissButton);

            // Content

            contentLayout = new FrameLayout(Context)
            {
                Id = containerId,
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent)
                {
                    Weight = 1f,
                }
            };

            // Weight 1 lets the step container take all height left between the top bar and the
            // bottom buttons.
            childRootLayout.AddView(contentLayout);

            // BottomLinearLayout

            LinearLayout bottomLinearLayout = new LinearLayout(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent)
            };

            ViewUtil.SetPaddingHorizontal(bottomLinearLayout, Resources.GetDimensionInt(Resource.Dimension.default_left_right_margins));
            ViewUtil.SetPaddingTop(bottomLinearLayout, ViewUtil.DpToPxInt(16));
            ViewUtil.SetPaddingBottom(bottomLinearLayout, ViewUtil.DpToPxInt(40));

            childRootLayout.AddView(bottomLinearLayout);

            backButton = UIFactory.CreateButton(Context, Resource.Style.ButtonBlackOutline);
            backButton.Text = "Назад";
            backButton.LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.WrapContent,
                ViewGroup.LayoutParams.WrapContent)
            {
                RightMargin = ViewUtil.DpToPxInt(8),
            };
            // The back button starts hidden; UpdateUI shows it only when a previous step can be
            // returned to.
            ViewUtil.SetVisibility(backButton, false);

            bottomLinearLayout.AddView(backButton);

            actionButton = UIFactory.CreateButton(Context, Resource.Style.ButtonBlack);
            actionButton.LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent)
            {
                Weight = 1,
            };

            bottomLinearLayout.AddView(actionButton);

            fieldHighlightsPanel = new FieldHighlightsPanel(Context);
            ViewUtil.MakeGone(fieldHighlightsPanel);
            rootLayout.AddView(fieldHighlightsPanel);

            // Translucent white layer shown with the loader; because BlurView_Click is attached,
            // the view is clickable and takes touches meant for the controls under it.
            blurView = new FrameLayout(Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent),
                Alpha = 0.4f
            };
            blurView.SetBackgroundColor(Color.White);
            ViewUtil.SetVisibility(blurView, false);
            rootLayout.AddView(blurView);

            loader = new LoaderView(Context);
            rootLayout.AddView(loader);

            // On first creation the step is chosen from DocCreated: file selection before the
            // document exists, the RKD form after it. If a step is already attached, only the
            // buttons are refreshed.
            if (GetCurrentFragment() == null)
            {
                Fragment currentFragment = !viewModel.DocCreated
                    ? new FilesFragment()
                    : new RKDFragment();
                SetFragment(currentFragment, false);
            }
            else
                UpdateUI();

            return view = rootLayout;
        }

        /// <summary>
        /// Order matters: a pending dismiss wins, then an open highlights panel is closed, then one
        /// step is popped, and only on the first step is the close confirmation shown.
        /// </summary>
        public override bool OnBackPressed()
        {
            // Dismiss sets this flag before it sends a back press through the dispatcher. Here the
            // local data is erased, the flag is reset and true is returned; every other path
            // returns false.
            if (dismissed)
            {
                viewModel.EraseLocalData();

                dismissed = false;
                return true;
            }

            if (ViewUtil.IsVisible(fieldHighlightsPanel))
            {
                HideFieldHighlights();
                return false;
            }

            if (GoBack())
                return false;

            DismissWithConfirmation();
            return false;
        }

        protected override void SubscribeEvents()
        {
            // Each handler added here is removed with the same delegate in UnsubscribeEvents, so a
            // subscribe and unsubscribe pair leaves no duplicate handlers.
            base.SubscribeEvents();

            dismissButton.Click += DismissButton_Click;
            backButton.Click += BackButton_Click;
            actionButton.Click += ActionButton_Click;
            blurView.Click += BlurView_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            dismissButton.Click -= DismissButton_Click;
            backButton.Click -= BackButton_Click;
            actionButton.Click -= ActionButton_Click;
            blurView.Click -= BlurView_Click;
        }

        #endregion Life cycle

        #region Events definition

        /// <summary>
        /// Raised only after a successful send, once the result dialog has hidden and Dismiss has
        /// been called.
        /// </summary>
        public event EventHandler DocCreated;

        #endregion

        #region Helpers

        private Fragment GetCurrentFragment()
        {
            return ChildFragmentManager.FindFragmentByTag(contentFragmentTag);
        }

        /// <summary>
        /// Runs on the UI thread through the host Activity; when the fragment is detached and
        /// Activity is null, nothing happens.
        /// </summary>
        private void SetFragment(Fragment fragment, bool addToBackStack)
        {
            ((Activity)Activity)?.RunOnUiThread(() =>
            {
                var transaction = ChildFragmentManager.BeginTransaction();
                transaction.Replace(contentLayout.Id, fragment, contentFragmentTag);

                if (addToBackStack)
                    transaction.AddToBackStack(null);

                transaction.Commit();

                // Executing the transaction at once makes GetCurrentFragment return the new step,
                // so UpdateUI below reads its button state and not the previous step's.
                ChildFragmentManager.ExecutePendingTransactions();

                UpdateUI();

                // OnFragmentSet is called last, after the fragment is attached and the buttons are
                // updated.
                if (fragment is IContentFragment contentFragment)
                    contentFragment.OnFragmentSet();
            });
        }

        private void Dismiss()
        {
            dismissed = true;
            ((ComponentActivity)Activity)?.OnBackPressedDispatcher.OnBackPressed();
        }

        private void ShowLoader()
        {
            ViewUtil.SetVisibility(blurView, true);
            ViewUtil.SetVisibility(loader, true);
        }

        private void HideLoader()
        {
            ViewUtil.SetVisibility(blurView, false);
            ViewUtil.SetVisibility(loader, false);
        }

        /// <summary>
        /// The caller chooses whether this method shows and hides the loader; Send passes false
        /// because it keeps the loader visible across both the save and the send.
        /// </summary>
        private async Task<bool> SaveCsdrList(bool showHideLoader = false)
        {
            if (showHideLoader)
                ShowLoader();

            var resp = await viewModel.CsdrListSave();
            if (!resp.Status)
            {
                Logger.LogManager.LogError(LogTag, resp.Error);
                // A failure is always logged, but the alert is shown only when the response has no
                // validation errors, so validation failures produce no dialog here.
                if (resp.ValidationErrors == null || !resp.ValidationErrors.Any())
                    FragmentActivity.Alert(title: "Ошибка при сохранении листа согласования",
                        message: resp.Error ?? "",
                        okBtnText: "Ок");
            }

            if (showHideLoader)
                HideLoader();

            return resp.Status;
        }

        /// <summary>
        /// The list is always saved before it is sent; if the save fails, the send is never
        /// attempted and the loader is hidden.
        /// </summary>
        private async Task Send()
        {
            ShowLoader();
            var saveResult = await SaveCsdrList(showHideLoader: false);
            if (!saveResult)
            {
                HideLoader();
                return;
            }

            var resp = await viewModel.CsdrListSend();
            if (!resp.Status)
            {
                HideLoader();
                Logger.LogManager.LogError(LogTag, resp.Error);
                FragmentActivity.Alert(
                    title: "Ошибка при отправке документа на согласование",
                    message: resp.Error ?? "",
                    okBtnText: "Ок");
            }
            else
            {
                HideLoader();
                // On success the result dialog is shown, and its hide callback dismisses the
                // wizard and then raises DocCreated.
                ShowResult(Resource.Drawable.ic_document7, "Проект документа\nотправлен на согласование", () =>
                {
                    Dismiss();
                    DocCreated?.Invoke(this, EventArgs.Empty);
                });
            }
        }

        /// <summary>
        /// The dialog hides itself after half a second without being awaited; its WasHidden event
        /// then runs actionAfterHiding.
        /// </summary>
        private void ShowResult(int iconId, string title, Action actionAfterHiding)
        {
            var diaglogFragment = new DecisionResultDialogFragment();
            diaglogFragment.Configure(iconId, GetCurrentDateTime(), true);
            diaglogFragment.SetTextAttrs(Resource.Color.doc_creation_dialog_text, Font.Bold, 20, ComplexUnitType.Sp);
            diaglogFragment.SetText(title);
            diaglogFragment.WasHidden += (_, __) => actionAfterHiding?.Invoke();

            FragmentActivity.ShowDialogFragment(
                diaglogFragment,
                tag: "alertDialog");

            diaglogFragment.AutoHide(TimeSpan.FromSeconds(0.5))
                .DoNotAwait();
        }

        private string GetCurrentDateTime()
        {
            // Combines the long date pattern "D" of the ru-RU culture with a 24-hour HH:mm time,
            // joined by the Russian word for "at".
            var rusDate = DateTime.Now.ToString("D", new CultureInfo("ru-RU"));
            var time = $"{DateTime.Now:HH:mm}";
            return $"{rusDate} в {time}";
        }

        /// <summary>
        /// Returns true when the back press was handled, even when the pop waits on an asynchronous
        /// save that may then fail and leave the step in place. It returns false when the back
        /// stack is empty or the current step refuses to go back.
        /// </summary>
        private bool GoBack()
        {
            if (ChildFragmentManager.BackStackEntryCount > 0)
            {
                if (GetCurrentFragment() is IContentFragment currentFragment && currentFragment.CanBack)
                {
                    // After popping, the buttons are refreshed for the step now shown, and that
                    // step reloads its data because the later step may have changed it.
                    void popToPreviousFragment()
                    {
                        ChildFragmentManager.PopBackStackImmediate();
                        UpdateUI();

                        var prevFragment = GetCurrentFragment() as IContentFragment;
                        prevFragment?.UpdateFragmentData();
                    }

                    // Leaving the last step with unsaved approval-list edits saves first and pops
                    // only if the save succeeds. The save is posted to the main looper, so this
                    // method returns before it finishes.
                    if (currentFragment.IsLast && viewModel.IsCsdrListEditChanged())
                    {
                        new Handler(Context.MainLooper).Post(async () => {

                            var saveResult = await SaveCsdrList(showHideLoader: true);
                            if (saveResult)
                            {
                                popToPreviousFragment();
                            }
                        });
                    }
                    else
                    {
                        popToPreviousFragment();
                    }

                    return true;
                }
            }

            return false;
        }

        private void DismissWithConfirmation()
        {
            // On the last step the user can save and close, close without saving, or cancel;
            // save-and-close dismisses only when the save succeeds, so a failed save keeps the
            // wizard open.
            if (GetCurrentFragment() is IContentFragment contentFragment && contentFragment.IsLast)
            {
                FragmentActivity.Alert(string.Empty, "Сохранить проект документа в разделе «Я готовлю к отправке»?",
                    "Сохранить",
                    "Не сохранять",
                    "Отменить",
                    async () =>
                    {
                        // Обработка сохранения листа согласования
                        if (await SaveCsdrList(showHideLoader: true))
                        {
                            Dismiss();
                        }
                    },
                    () => Dismiss(),
                    null,
                    cancelable: true);
            }
            else
            {
                // On earlier steps there is nothing to save, so only closing or cancelling is
                // offered.
                FragmentActivity.Alert(string.Empty, "Закрыть проект документа без сохранения?",
                    "Продолжить",
                    "Отменить",
                    () => Dismiss(),
                    null,
                    cancelable: true);
            }
        }
        
        /// Возвращает прямоугольник подсветки и прямоугольник поля ввода, оба относительно корневой области.
        private (Rect fieldHighlightRect, Rect fieldRect) GetFieldRects(View view, Rect rect)
        {
            // Worked example: container bounds Left 10, Top 100, Bottom 500, and rect Left 5, Top
            // -20, width 50, height 60 give left 15, right 65, top max(100, 80) = 100 and bottom
            // max(100, 140) = 140, so the highlight is clipped at the container's top edge.
            var containerBounds = ViewUtil.GetRelativeBounds(view, RequireView() as ViewGroup);

            int left = containerBounds.Left + rect.Left;
            // Top is clamped into the container's vertical range; a rect starting at 450 with
            // height 100 gives top 500 and bottom 500, a zero-height highlight.
            int top = Math.Min(containerBounds.Bottom, Math.Max(containerBounds.Top, containerBounds.Top + rect.Top));
            int right = left + rect.Width();
            int bottom = Math.Min(containerBounds.Bottom, Math.Max(top, containerBounds.Top + rect.Top + rect.Height()));

            var fieldHighlightRect = new Rect
            {
                Left = left,
                Top = top,
                Right = right,
                Bottom = bottom
            };
            // The second value is the field view's own bounds relative to the root, not a
            // rectangle computed from rect.
            return (fieldHighlightRect, containerBounds);
        }

        #endregion

        #region Public helpers

        /// <summary>
        /// When the current child is not an IContentFragment, the action button gets empty text and
        /// is disabled, and the back button stays visible only if the back stack is non-empty.
        /// </summary>
        public void UpdateUI()
        {
            bool canBack = ChildFragmentManager.BackStackEntryCount > 0;
            bool actionButtonEnabled = false;
            string actionButtonText = "";
            if (GetCurrentFragment() is IContentFragment fragment)
            {
                // The back button needs both a back stack entry and the step's permission to go
                // back.
                canBack &= fragment.CanBack;
                actionButtonEnabled = fragment.ActionButtonEnabled;
                actionButtonText = fragment.ActionButtonText;
            }

            ViewUtil.SetVisibility(backButton, canBack);
            actionButton.Text = actionButtonText;
            actionButton.Enabled = actionButtonEnabled;
        }

        /// Показывает подсветку с картинкой и/или страницами на основе данных о поле.
        /// <param name="view">Поле.</param>
        /// <param name="fieldPosition">Позиция поля.</param>
        /// <param name="innerIndex">Индекс вложенного поля.</param>
        /// <param name="rect">Область документа для подсветки на основе view.</param>
        public void ShowFieldHighlights(
            View view, int fieldPosition, int? innerIndex, Rect rect,
            IEnumerable<AutoFillerSlice> data, FieldHighlightsPanel.IListener listener)
        {
            // The page source and data are set before the rects and listener, and the panel is
            // made visible only after all of them are set.
            var (fieldHighlightRect, fieldRect) = GetFieldRects(view, rect);

            fieldHighlightsPanel.SetPagesSource(viewModel);
            fieldHighlightsPanel.SetData(fieldPosition, innerIndex, data);
            fieldHighlightsPanel.SetRects(fieldHighlightRect, fieldRect);
            fieldHighlightsPanel.SetListener(listener);
            ViewUtil.MakeVisible(fieldHighlightsPanel);
        }

        public void HideFieldHighlights()
        {
            // The panel is cleared before it is hidden, so stale field data cannot be shown by a
            // later visibility change.
            fieldHighlightsPanel.Clear();
            ViewUtil.MakeGone(fieldHighlightsPanel);
        }

        /// <summary>
        /// While the panel is visible, its rectangles are recomputed from the field position and
        /// inner index it stored, so the highlight keeps following the field as the RKD content
        /// scrolls.
        /// </summary>
        public void OnContentScrolled(RKDFragment rkdFragment)
        {
            if (ViewUtil.IsVisible(fieldHighlightsPanel))
            {
                var (view, rect) = rkdFragment.GetFieldRect(
                    fieldHighlightsPanel.FieldPosition, fieldHighlightsPanel.InnerIndex);
                var (fieldHighlightRect, fieldRect) = GetFieldRects(view, rect);
                fieldHighlightsPanel.SetRects(fieldHighlightRect, fieldRect);
            }
        }

        #endregion

        #region Event handling

        private void DismissButton_Click(object sender, EventArgs e)
        {
            DismissWithConfirmation();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        /// <summary>
        /// The in-progress flag blocks repeated taps only while ValidateData is awaited. The send
        /// confirmation is not awaited, so the flag is cleared before Send runs.
        /// </summary>
        private async void ActionButton_Click(object sender, EventArgs e)
        {
            if (isActionInProgress)
                return;

            try
            {
                isActionInProgress = true;
                var currentFragment = GetCurrentFragment();
                if (currentFragment is IContentFragment contentFragment)
                {
                    var validate = await contentFragment.ValidateData();
                    // A step that fails validation stays in place; the step itself is left to
                    // report the problem.
                    if (!validate)
                        return;
                    if (contentFragment.IsLast)
                    {
                        // The number, when present, is put into the confirmation text with a
                        // trailing space; otherwise that part is left empty.
                        var docNumber = string.IsNullOrEmpty(viewModel.DocumentNumber) ? string.Empty : "№" + viewModel.DocumentNumber + " ";
                        FragmentActivity.Alert(string.Empty,
                            "Сохранить и отправить проект документа " + docNumber + "на согласование?",
                            "Отправить",
                            "Отменить",
                            () =>
                            {
                                Send().DoNotAwait();
                            }, null, cancelable: true);
                    }
                    else
                    {
                        // The next step is pushed onto the back stack, so GoBack can return to
                        // this one; a null next fragment leaves the wizard on the current step.
                        var nextFragment = contentFragment.GetNextFragment();
                        if (nextFragment != null)
                        {
                            SetFragment(nextFragment, true);
                        }
                    }
                }
            }
            finally
            {
                isActionInProgress = false;
            }
        }

        /// <summary>
        /// Empty on purpose of the code as it stands: attaching it only makes the overlay clickable
        /// so that it takes taps while the loader is shown.
        /// </summary>
        private void BlurView_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region Fields
        
        private ImageButton dismissButton;
        private FrameLayout contentLayout;
        private Button backButton;
        private Button actionButton;
        private FieldHighlightsPanel fieldHighlightsPanel;
        private ViewModel viewModel;
        private FrameLayout blurView;
        private LoaderView loader;
        /// <summary>
        /// Set only by Dismiss and reset by OnBackPressed after it erases the local data.
        /// </summary>
        private bool dismissed;
        /// <summary>
        /// Guards ActionButton_Click against re-entry while a step is validating.
        /// </summary>
        private bool isActionInProgress;
        #endregion
    }
}
