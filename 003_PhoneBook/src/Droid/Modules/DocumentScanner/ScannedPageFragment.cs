/*
 * Shows one scanned page full-screen for editing. The page is the shared view model's
 * EditingImage, which the page list sets before adding this fragment, and its bitmap is drawn in a
 * scalable image view with crop, rotate and delete buttons underneath. Rotation changes only the
 * displayed bitmap; nothing reaches disk until Save writes that bitmap over the image's file and
 * raises ImagesChanged. When a transition name is passed, the enter transition is postponed in
 * OnCreate and started in OnViewCreated once the bitmap is in place, so the shared-element move
 * lands on a loaded image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.Lifecycle;
using AndroidX.Transitions;
using PhoneBook.Droid.Extensions;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Utility.Lifecycle;
using Utility.Logger;

namespace PhoneBook.Droid.Modules.DocumentScanner
{
    public class ScannedPageFragment : CustomizableFragment
    {
        /// <summary>
        /// Bundle keys under which NewInstance stores its arguments, so the values come back from
        /// Arguments if the fragment is re-created.
        /// </summary>
        private const string titleArgKey = "titleArg";
        private const string transitionNameArgKey = "transitionNameArg";
        private const string logTag = nameof(ScannedPageFragment);

        private ToolbarTextButtonItem saveButtonItem;
        private ToolbarTitleItem titleItem;
        private ToolbarTextButtonItem cancelButtonItem;

        private ImageView imageView;
        private LinearLayout actionLayout;
        private ImageButton cropButton;
        private ImageButton rotateButton;
        private ImageButton deleteButton;

        private DocumentScannerViewModel viewModel;

        /// <summary>
        /// An empty or null transition name turns off the postponed shared-element transition in
        /// both OnCreate and OnViewCreated.
        /// </summary>
        public static ScannedPageFragment NewInstance(
            string title, string transitionName)
        {
            var fragment = new ScannedPageFragment();
            fragment.Arguments ??= new Bundle();
            fragment.Arguments.PutString(titleArgKey, title);
            fragment.Arguments.PutString(transitionNameArgKey, transitionName);
            return fragment;
        }

        private string TransitionName => Arguments?.GetString(transitionNameArgKey);

        private BaseFragmentActivity FragmentActivity => Activity as BaseFragmentActivity;

        /// <summary>
        /// The toolbar items are created in OnCreate, so these getters yield null if enumerated
        /// before it runs.
        /// </summary>
        public override IEnumerable<ToolbarBaseItem> LeftButtonItems
        {
            get
            {
                yield return saveButtonItem;
            }
        }

        public override ToolbarBaseItem TitleItem => titleItem;

        public override IEnumerable<ToolbarBaseItem> RightButtonItems
        {
            get
            {
                yield return cancelButtonItem;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Requested from a provider bound to the activity, as the page list does, so both
            // fragments work on the same EditingImage, Images and ImagesChanged.
            viewModel = VMUtils.Get<DocumentScannerViewModel>(
                new ViewModelProvider(RequireActivity())
            );

            saveButtonItem = new ToolbarTextButtonItem("Сохранить")
            {
                ClickAction = Save
            };
            saveButtonItem.SetFontStyle(ToolbarTextButtonItem.FontStyle.Medium);
            
            titleItem = ToolbarTitleItem.CreateForDocument();
            titleItem.SetTitle(Arguments?.GetString(titleArgKey));

            cancelButtonItem = new ToolbarTextButtonItem("Отменить")
            {
                ClickAction = Cancel
            };

            // Postponing holds the enter animation until StartPostponedEnterTransition in
            // OnViewCreated; the Move transition animates the thumbnail with the matching
            // transition name into the full image view.
            if (!string.IsNullOrEmpty(TransitionName))
            {
                PostponeEnterTransition();
                SharedElementEnterTransition = TransitionInflater.From(Context)
                    .InflateTransition(Android.Resource.Transition.Move);
            }
        }

        public override View OnCreateView(
            LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view field keeps the layout from an earlier call, which is returned as is
            // instead of building a second tree.
            if (view != null)
            {
                return view;
            }
            
            var rootLayout = new LinearLayout(Context)
            {
                Orientation = Orientation.Vertical
            };
            rootLayout.SetBackgroundResource(Resource.Color.cardview_dark_background);

            // Gets the same transition name as the tapped thumbnail, which makes this view the
            // shared-element target.
            imageView = new ScalableImageView(Context)
            {
                TransitionName = TransitionName
            };
            rootLayout.AddView(imageView);
            
            // Added on top of the panel's existing top and bottom padding below.
            int padding = ViewUtil.DpToPxInt(12);
            actionLayout = new LinearLayout(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent
                ),
                Orientation = Orientation.Horizontal
            };
            actionLayout.SetGravity(GravityFlags.CenterVertical);
            actionLayout.SetBackgroundResource(Resource.Drawable.fill_dark_bottom_feather);
            ViewUtil.SetPaddingHorizontal(actionLayout, ViewUtil.DpToPxInt(24));
            ViewUtil.SetPaddingVertical(actionLayout,
                actionLayout.PaddingTop + padding,
                actionLayout.PaddingBottom + padding
            );
            rootLayout.AddView(actionLayout);

            // Weight 1 lets the image take all height the action panel leaves. The bottom margin
            // is minus whatever top padding the panel had before the 12dp was added, for example
            // from its feathered background: if that was 20px and 12dp is 36px, PaddingTop is now
            // 56 and the margin is -56 + 36 = -20, so the image reaches 20px into the panel.
            imageView.LayoutParameters = new LinearLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.MatchParent
            )
            {
                Weight = 1,
                BottomMargin = -actionLayout.PaddingTop + padding
            };

            // The two weighted spaces split the free width equally, putting crop at the left,
            // rotate in the centre and delete at the right.
            cropButton = CreateImageButton(Resource.Drawable.ic_outline_crop_24);
            actionLayout.AddView(cropButton);
            actionLayout.AddView(CreateSpace());
            
            rotateButton = CreateImageButton(Resource.Drawable.ic_outline_rotate_90_degrees_ccw_24);
            actionLayout.AddView(rotateButton);
            actionLayout.AddView(CreateSpace());

            deleteButton = CreateImageButton(Resource.Drawable.ic_outline_delete_24);
            actionLayout.AddView(deleteButton);

            return view = rootLayout;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Without an editing image or a bitmap there is nothing to show, so the fragment logs
            // and leaves through the back dispatcher.
            var bitmap = viewModel.EditingImage?.GetActualBitmap(true);
            if (bitmap == null)
            {
                LogManager.LogError(logTag, $"OnViewCreated: invalid image");
                AndroidUtilities.RunOnUIThread(GoBack);
                return;
            }
            imageView.SetImageBitmap(bitmap);
            // Pairs with the PostponeEnterTransition in OnCreate; both test the same argument.
            if (!string.IsNullOrEmpty(TransitionName))
            {
                StartPostponedEnterTransition();
            }
        }

        public override bool OnBackPressed()
        {
            // Drops the edited page's temporary data and clears EditingImage; rotations not yet
            // saved are lost here.
            viewModel.EditingImage?.ClearTemp();
            viewModel.EditingImage = null;
            return true;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // Handlers are attached here and removed in UnsubscribeEvents in matching pairs; the
            // buttons exist only after OnCreateView, so these must run after the view is built.
            cropButton.Click += CropButton_Click;
            rotateButton.Click += RotateButton_Click;
            deleteButton.Click += DeleteButton_Click;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            cropButton.Click -= CropButton_Click;
            rotateButton.Click -= RotateButton_Click;
            deleteButton.Click -= DeleteButton_Click;
        }

        /// <summary>
        /// Zero minimum sizes and zero padding make the button as large as its icon; the theme's
        /// ActionBarItemBackground attribute is resolved to a resource id to give it action-bar
        /// touch feedback.
        /// </summary>
        private ImageButton CreateImageButton(int imageId)
        {
            var imageButton = new ImageButton(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent
                )
            };
            imageButton.SetMinimumWidth(0);
            imageButton.SetMinimumHeight(0);
            ViewUtil.SetPadding(imageButton, 0);

            imageButton.SetImageResource(imageId);
            var outValue = new TypedValue();
            Context.Theme.ResolveAttribute(Android.Resource.Attribute.ActionBarItemBackground, outValue, true);
            imageButton.SetBackgroundResource(outValue.ResourceId);

            return imageButton;
        }

        private Space CreateSpace()
        {
            return new Space(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent
                )
                {
                    Weight = 1
                }
            };
        }

        /// <summary>
        /// ReleaseTemp runs first, then the bitmap currently shown, rotations included, is written
        /// as JPEG at quality 100 to the path from GetActualImagePath(false); FileMode.Create
        /// replaces an existing file. Only after the write are listeners told through ImagesChanged
        /// and the screen closed. Any exception, such as a drawable that is not a BitmapDrawable or
        /// an IO error, is logged and shown in an alert, and the fragment stays open.
        /// </summary>
        private void Save()
        {
            try
            {
                viewModel.EditingImage.ReleaseTemp();
                var path = viewModel.EditingImage.GetActualImagePath(false);
                var image = (imageView.Drawable as BitmapDrawable).Bitmap;
                using (var stream = new FileStream(path, FileMode.Create))
                {
                    image.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                }
                viewModel.ImagesChanged.Invoke();
                GoBack();
            }
            catch (Exception ex)
            {
                LogManager.LogError(logTag, ex.ToString());
                FragmentActivity?.Alert(
                    Context.GetText(Resource.String.app_name),
                    "Не удалось сохранить изменения: " + ex.Message,
                    Context.GetText(Resource.String.ok)
                );
            }
        }

        private void Cancel()
        {
            GoBack();
        }

        /// <summary>
        /// Uses the activity's back dispatcher, the same route as the system back key, so Save,
        /// Cancel and the invalid-image case all leave the way a back press does.
        /// </summary>
        private void GoBack()
        {
            Activity?.OnBackPressedDispatcher.OnBackPressed();
        }

        /// <summary>
        /// Used when the last page is deleted: clears EditingImage and returns to the root
        /// fragment.
        /// </summary>
        private void GoToRoot()
        {
            viewModel.EditingImage = null;
            FragmentActivity?.PopToRootFrag();
        }

        private void CropButton_Click(object sender, EventArgs e)
        {
            // Opens the crop screen on top of this one; no arguments are passed from here.
            var fragment = ImageCropFragment.NewInstance();
            FragmentActivity.AddFragment(fragment);
        }

        private void RotateButton_Click(object sender, EventArgs e)
        {
            // Each tap rotates the displayed bitmap by -90 degrees and shows the result, so four
            // taps return it to its starting orientation; a view without a BitmapDrawable is
            // ignored.
            var bitmap = (imageView?.Drawable as BitmapDrawable)?.Bitmap;
            if (bitmap != null)
            {
                bitmap = bitmap.RotateBitmap(-90);
                imageView.SetImageBitmap(bitmap);
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // ImagesChanged fires only when the page was actually in Images. Then, with pages left
            // the screen returns to the list; with none left it goes to the root instead.
            if (viewModel.Images.Remove(viewModel.EditingImage))
            {
                viewModel.ImagesChanged.Invoke();
            }
            if (viewModel.Images.Any())
            {
                GoBack();
            }
            else
            {
                GoToRoot();
            }
        }
    }
}
