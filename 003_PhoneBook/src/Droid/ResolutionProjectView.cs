/*
 * Shows a vertical list of resolution projects as one child item view per project, with an
 * optional title, a placeholder while the list is empty and an optional add button. SetData picks
 * the selected project by index, grows or shrinks the pool of item views to match the list and
 * fills each with its project and number. UpdateState then gives every item a view type from the
 * selection and three flags. Item events come back through handlers that update SelectedProject,
 * rerun UpdateState and raise this view's own events. MeasureAndLayout stacks the children top to
 * bottom and needs a measure pass before a layout pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Color = Android.Graphics.Color;
using Size = Android.Util.Size;

namespace PhoneBook.Droid
{
    public class ResolutionProjectView : BaseViewGroup
    {
        public event EventHandler<Resolution> ProjectSelected;

        public event EventHandler ProjectUnselected;

        public event EventHandler<Resolution> ProjectOptionsClicked;

        public event EventHandler AddProjectClicked;

        /// <summary>
        /// Item views in display order: index i shows projects[i]. The list is kept in step with
        /// the view group's children by UpdateItemViewsCount.
        /// </summary>
        private readonly List<ResolutionProjectItemView> itemViews = new List<ResolutionProjectItemView>();
        private TextView titleView;
        private TextView placeholderView;
        private Button addItemButton;
        /// <summary>
        /// These three flags are read only by UpdateState, and each public setter reruns it so
        /// items restyle at once.
        /// </summary>
        private bool showSelectBtn;
        private bool canUnselect;
        private bool showOptionsBtn;
        
        public ResolutionProjectView(Context context)
            : base(context)
        {
        }

        public ResolutionProjectView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ResolutionProjectView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ResolutionProjectView(
            Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ResolutionProjectView(System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Set by SetData from an index, by an item's select event, or cleared to null by an item's
        /// unselect event.
        /// </summary>
        public Resolution SelectedProject { get; private set; }

        private bool HasSelectedProject => SelectedProject != null;

        /// <summary>
        /// The title starts hidden until SetTitle gets non-empty text. The placeholder starts
        /// visible until UpdateState finds items. The add button starts hidden until
        /// ShowAddItemBtn.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            titleView = new TextView(Context);
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.text_size_8));
            titleView.SetTextColor(GetColor(Resource.Color.text_primary));
            ViewUtil.SetVisibility(titleView, false);
            AddView(titleView);

            placeholderView = new TextView(Context)
            {
                TextAlignment = TextAlignment.Center,
                Text = "Чтобы продолжить, добавьте\nхотя бы один проект"
            };
            placeholderView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            placeholderView.SetTextSize(ComplexUnitType.Sp, 15f);
            placeholderView.SetTextColor(GetColor(Resource.Color.text_secondary));
            AddView(placeholderView);

            int verticalPadding = (int)GetDimension(Resource.Dimension.base_spacing_4);
            Color addItemColor = GetColor(Resource.Color.accent);
            Drawable addItemIcon = ViewUtil.GetColoredDrawable(Resource.Drawable.ic_tiny_add, addItemColor);
            var addItemString = ViewUtil.GetTextFormattedWithIcon("Добавить проект резолюции", addItemIcon, true, " ");
            // Zero elevation and a null StateListAnimator keep the button flat, with no raised
            // shadow and no press animation.
            addItemButton = new Button(Context)
            {
                Elevation = 0f,
                StateListAnimator = null,
                TextFormatted = addItemString
            };
            // Both the TextView and View minimums are cleared so the button can shrink to its text
            // plus the vertical padding.
            addItemButton.SetMinWidth(0);
            addItemButton.SetMinimumWidth(0);
            addItemButton.SetMinHeight(0);
            addItemButton.SetMinimumHeight(0);
            addItemButton.SetBackgroundColor(Color.Transparent);
            addItemButton.SetTextColor(addItemColor);
            addItemButton.SetTextSize(ComplexUnitType.Sp, 15f);
            addItemButton.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            addItemButton.SetAllCaps(false);
            addItemButton.SetPadding(0, verticalPadding, 0, verticalPadding);
            ViewUtil.SetVisibility(addItemButton, false);
            addItemButton.Click += AddItemButton_Click;
            AddView(addItemButton);
        }

        /// <summary>
        /// With needLayout false, each visible child is measured. With it true, each child is
        /// placed at the running height, using MeasuredHeight from the earlier measure pass. For a
        /// title and two items, the height is PaddingTop + side + title + gap + item1 + gap + item2
        /// + side + PaddingBottom.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int sideSpacing = (int)GetDimension(Resource.Dimension.base_spacing_10);
            int verticalSpacing = (int)GetDimension(Resource.Dimension.base_spacing_8);

            int desiredWidth = size.Width;
            int desiredHeight = size.Height;
            // Children get the full width minus the inner offset on both sides. For example, 1080
            // - 2*48 = 984.
            int itemWidth = desiredWidth - InnerOffsetHorizontal * 2;

            int height = PaddingTop + sideSpacing;

            if (ViewUtil.IsVisible(titleView))
            {
                if (needLayout)
                {
                    ViewUtil.Layout(titleView, InnerOffsetHorizontal, height);
                }
                else
                {
                    ViewUtil.Measure(titleView, itemWidth);
                }

                height += titleView.MeasuredHeight;
            }

            for (int i = 0; i < itemViews.Count; i++)
            {
                // A gap goes above every item except the first when there is no title, so spacing
                // appears only between stacked elements.
                if (ViewUtil.IsVisible(titleView) || i != 0)
                {
                    height += verticalSpacing;
                }

                ResolutionProjectItemView itemView = itemViews[i];
                // The offset is passed on before measuring so the item lays out its own content
                // with the same inset.
                itemView.InnerOffsetHorizontal = InnerOffsetHorizontal;
                if (needLayout)
                {
                    ViewUtil.Layout(itemView, InnerOffsetHorizontal, height);
                }
                else
                {
                    ViewUtil.Measure(itemView, itemWidth, int.MaxValue, true, false);
                }

                height += itemView.MeasuredHeight;
            }

            // The placeholder gets 12dp above and 12dp below.
            int placeholderOffset = DpToPxInt(12f);
            if (ViewUtil.IsVisible(placeholderView))
            {
                height += placeholderOffset;
                
                if (needLayout)
                {
                    ViewUtil.Layout(placeholderView, InnerOffsetHorizontal, height);
                }
                else
                {
                    ViewUtil.Measure(placeholderView, itemWidth);
                }

                height += placeholderView.MeasuredHeight + placeholderOffset;
            }

            if (ViewUtil.IsVisible(addItemButton))
            {
                height += verticalSpacing;
                
                if (needLayout)
                {
                    // The button is right-aligned using the width from the measure pass. For
                    // example, 1080 - 400 - 48 puts its left edge at 632.
                    ViewUtil.Layout(addItemButton, desiredWidth - addItemButton.MeasuredWidth - InnerOffsetHorizontal, height);
                }
                else
                {
                    // It is measured at its natural size rather than itemWidth, so it can sit at
                    // the right edge.
                    ViewUtil.Measure(addItemButton);
                }

                height += addItemButton.MeasuredHeight;
            }

            height += sideSpacing + PaddingBottom;
            // The result is never shorter than the height offered, and the width is always the
            // width offered.
            height = Math.Max(height, desiredHeight);

            return new Size(desiredWidth, height);
        }

        /// <summary>
        /// An out-of-range index, such as -1 or one past the end, means nothing is selected.
        /// </summary>
        public void SetData(List<Resolution> projects, int selectedProjectIndex)
        {
            if (selectedProjectIndex < 0 || selectedProjectIndex >= projects.Count)
            {
                SelectedProject = null;
            }
            else
            {
                SelectedProject = projects[selectedProjectIndex];
            }

            int newViewsCount = projects.Count;
            UpdateItemViewsCount(newViewsCount);
            for (int i = 0; i < newViewsCount; i++)
            {
                int number = i + 1;
                // Numbers are 1-based, so projects[0] shows 1. ViewType.None is only a placeholder
                // here, because UpdateState sets the real type just after.
                itemViews[i].SetData(projects[i], number, ResolutionProjectItemView.ViewType.None);
            }
            UpdateState();
        }

        public void SetTitle(string title)
        {
            titleView.Text = title;
            // Visibility follows the stored text, so a null or empty title hides the view and
            // removes its height from the layout.
            ViewUtil.SetVisibility(titleView, !string.IsNullOrEmpty(titleView.Text));
        }

        public void SetCanUnselect(bool canUnselect = true)
        {
            this.canUnselect = canUnselect;
            
            UpdateState();
        }

        public void ShowOptionsBtn(bool showOptionsBtn = true)
        {
            this.showOptionsBtn = showOptionsBtn;
            
            UpdateState();
        }

        /// <summary>
        /// No UpdateState call is needed because the button's visibility does not affect item view
        /// types.
        /// </summary>
        public void ShowAddItemBtn(bool showAddItemBtn = true)
        {
            ViewUtil.SetVisibility(addItemButton, showAddItemBtn);
        }

        public void ShowSelectBtn(bool showSelectBtn = true)
        {
            this.showSelectBtn = showSelectBtn;
            
            UpdateState();
        }

        /// <summary>
        /// This reaches only the item views that exist now. Views created by a later SetData with
        /// more projects do not get it.
        /// </summary>
        public void SetNumberViewVisibility(bool isVisible)
        {
            itemViews.ForEach(x => x.SetNumberViewVisibility(isVisible));
        }

        /// <summary>
        /// Precedence: the options flag overrides everything. Next, the selected item is Checked.
        /// Next, while nothing is selected and showSelectBtn is set, every item shows a select
        /// button. Otherwise items are Unchecked. For example, with items A and B, B selected and
        /// no options, B is Checked and A is Unchecked. With no selection and showSelectBtn, both
        /// show select buttons.
        /// </summary>
        private void UpdateState()
        {
            foreach (ResolutionProjectItemView itemView in itemViews)
            {
                // Items are matched to the selection with ==, so the selected object should be one
                // of the instances passed to SetData.
                bool isCurrentItemSelected = itemView.Resolution == SelectedProject;
                ResolutionProjectItemView.ViewType viewType;
                if (showOptionsBtn)
                {
                    viewType = ResolutionProjectItemView.ViewType.Options;
                }
                else if (isCurrentItemSelected)
                {
                    viewType = ResolutionProjectItemView.ViewType.Checked;
                }
                else if (!HasSelectedProject && showSelectBtn)
                {
                    viewType = ResolutionProjectItemView.ViewType.WithSelectButton;
                }
                else
                {
                    viewType = ResolutionProjectItemView.ViewType.Unchecked;
                }

                itemView.SetViewType(viewType);
                itemView.CanUncheck = canUnselect;
            }

            // The placeholder appears only when there are no item views at all.
            ViewUtil.SetVisibility(placeholderView, !itemViews.Any());
        }
        
        /// <summary>
        /// Existing views are reused, and only the difference is added or removed at the end. For
        /// example, going from 5 to 2 removes indices 4, 3 and 2.
        /// </summary>
        private void UpdateItemViewsCount(int newItemViewsCount)
        {
            int oldItemViewsCount = itemViews.Count;
            if (oldItemViewsCount == newItemViewsCount)
            {
                return;
            }

            if (oldItemViewsCount < newItemViewsCount)
            {
                int count = newItemViewsCount - oldItemViewsCount;
                for (int i = 0; i < count; i++)
                {
                    var itemView = new ResolutionProjectItemView(Context);
                    itemView.ItemSelected += ItemView_ItemSelected;
                    itemView.ItemUnselected += ItemView_ItemUnselected;
                    itemView.OptionsClicked += ItemView_OptionsClicked;
                    AddView(itemView);
                    itemViews.Add(itemView);
                }
            }
            else
            {
                for (int i = oldItemViewsCount - 1; i >= newItemViewsCount; i--)
                {
                    ResolutionProjectItemView itemView = itemViews[i];
                    // Handlers are detached before removal so a removed view can no longer change
                    // the selection or raise events here.
                    itemView.ItemSelected -= ItemView_ItemSelected;
                    itemView.ItemUnselected -= ItemView_ItemUnselected;
                    itemView.OptionsClicked -= ItemView_OptionsClicked;
                    RemoveView(itemView);
                    itemViews.Remove(itemView);
                }
            }
        }


        /// <summary>
        /// State is updated before the event is raised, so listeners see the new SelectedProject
        /// and items already restyled.
        /// </summary>
        private void ItemView_ItemSelected(object sender, Resolution resolution)
        {
            SelectedProject = resolution;
            UpdateState();
            
            ProjectSelected?.Invoke(this, SelectedProject);
        }

        private void ItemView_ItemUnselected(object sender, Resolution resolution)
        {
            // The selection is cleared whichever resolution the item reports.
            SelectedProject = null;
            UpdateState();
            
            ProjectUnselected?.Invoke(this, EventArgs.Empty);
        }

        private void ItemView_OptionsClicked(object sender, Resolution resolution)
        {
            // The item's resolution is forwarded without touching the selection or view types.
            ProjectOptionsClicked?.Invoke(this, resolution);
        }

        private void AddItemButton_Click(object sender, EventArgs e)
        {
            // Only the event is raised; the list itself changes only when SetData is called again.
            AddProjectClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
