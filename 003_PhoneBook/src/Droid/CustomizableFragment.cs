/*
 * Base class for fragments that describe their own status bar, app bar, toolbar, tab bar and
 * navigation bar through overridable properties, exposed through the three override interfaces.
 * AddViews turns those properties into toolbar content: a left horizontal group, an optional
 * centered title view, and a right horizontal group. Each item's view is created once, stored on
 * the item object itself, and moved into the new layout on later calls. The navigation bar colors
 * default to the app bar colors unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using PhoneBook.Core;
using AndroidX.AppCompat.Widget;
using PhoneBook.Core.Api.Models;
using ActionBarLayoutParameters = AndroidX.AppCompat.App.ActionBar.LayoutParams;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace PhoneBook.Droid
{
    public abstract class CustomizableFragment : BaseFragment, IOverrideActionBarFragment, IOverrideTabBarFragment, IOverrideNavBarFragment
    {
        /// <summary>
        /// Необходимо ли закрашивать статусбар цветом <see cref="StatusBarColor"/> или <see cref="StatusBarColorResId"/>
        /// </summary>
        public virtual bool IsTransparentStatusBar => false;

        /// <summary>
        /// Id иконки для установки в левую часть Toolbar'а
        /// </summary>
        public virtual Int32 IconResId => 0;

        /// <summary>
        /// Иконка для установки в левую часть Toolbar'а
        /// </summary>
        public virtual Android.Graphics.Drawables.Drawable IconDrawable => null;

        /// <summary>
        /// Заголовок для установки на экран в левый верхний угол
        /// </summary>
        public virtual String Title => null;
        
        /// <summary>
        /// Форматированный заголовок для установки на экран в левый верхний угол
        /// </summary>
        public virtual SpannableString TitleFormatted => null;

        /// <summary>
        /// Id цвета заливки статусбара
        /// </summary>
        public virtual int StatusBarColorResId => 0;

        /// <summary>
        /// Цвет заливки статусбара, в приоритете <see cref="StatusBarColorResId"/>
        /// </summary>
        public virtual Android.Graphics.Color? StatusBarColor => null;

        /// <summary>
        /// Id цвета заливки AppBar'а
        /// </summary>
        public virtual int AppBarColorResId => 0;

        /// <summary>
        /// Цвет заливки AppBar'а, в приоритете <see cref="AppBarColorResId"/>
        /// </summary>
        public virtual Android.Graphics.Color? AppBarColor => null;

        /// <summary>
        /// Является ли статусбар светлым, true будет отображать темный текст, если присутствует
        /// </summary>
        public virtual Boolean IsLightStatusBar => true;

        /// <summary>
        /// Будет ли отображен AppBar
        /// </summary>
        public virtual Boolean IsAppBarVisible => true;

        /// <summary>
        /// Использовать ли весь доступный размер AppBar'а для <see cref="Toolbar"/>'а
        /// </summary>
        public virtual Boolean IsToolbarFreeHeight => false;

        /// <summary>
        /// Добавляет объекты на Toolbar для последующей отрисовки
        /// </summary>
        public virtual void AddViews(Toolbar toolbar)
        {
            #region LeftItems

            // A null or empty LeftButtonItems adds nothing, and the left group is created only
            // when there is at least one item.
            if (LeftButtonItems?.Any() ?? false)
            {
                // A wrap-content row pinned to the left edge of the toolbar and centered
                // vertically; items inside are laid out horizontally.
                var linearLayout = new LinearLayout(Context)
                {
                    LayoutParameters = new Toolbar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                    {
                        Gravity = GravityFlags.Left | GravityFlags.CenterVertical
                    },
                    Orientation = Orientation.Horizontal
                };
                toolbar.AddView(linearLayout);
                // These two values fill setItems' hasAnotherLeftItems and hasAnotherRightItems
                // parameters in that order. A left icon counts as something before the first item;
                // a title or any right items count as something after the last one. For example,
                // with an icon and a title present, a search bar alone in the left group gets
                // neither a start margin nor an end margin.
                var onlyControlButtonsPresented = IconResId > 0 || IconDrawable != null;
                var anotherLeftItemsPresented = TitleItem != null || (RightButtonItems?.Any() ?? false);
                setItems(Context, LeftButtonItems, linearLayout, onlyControlButtonsPresented, anotherLeftItemsPresented);
            }

            #endregion

            #region TitleItem

            if (TitleItem != null)
            {
                // Title views are built only when the item has none yet; an item that already
                // holds a view keeps it.
                if (TitleItem.View == null)
                {
                    if (TitleItem is SegmentedControlItem segmentedControlItem)
                    {
                        segmentedControlItem.SegmentedControl = new SmallSegmentedControl(Context)
                        {
                            LayoutParameters = new Toolbar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                            {
                                Gravity = GravityFlags.Center
                            }
                        };
                    }
                    // The view class is chosen by CurrentMode; only Document and Organizer are
                    // handled, and any other mode throws.
                    if (TitleItem is ToolbarTitleItem projectTitleItem)
                    {
                        switch (projectTitleItem.CurrentMode)
                        {
                            case ToolbarTitleItem.Mode.Document:
                                projectTitleItem.TitleView = new DocumentItemTitleView(Context)
                                {
                                    LayoutParameters = new Toolbar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                                    {
                                        Gravity = GravityFlags.Center
                                    }
                                };
                                break;
                            case ToolbarTitleItem.Mode.Organizer:
                                var organizerTitleView = new OrganizerTitleView(Context)
                                {
                                    LayoutParameters = new Toolbar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                                    {
                                        Gravity = GravityFlags.Center
                                    }
                                };
                                // Only the organizer title gets the extra 8dp bottom padding.
                                ViewUtil.SetPaddingBottom(organizerTitleView, ViewUtil.DpToPxInt(8f));
                                projectTitleItem.TitleView = organizerTitleView;
                                break;
                            default:
                                throw new System.Exception("Unknown mode");
                        }
                    }
                }
                // A null View adds nothing. A view still attached to an earlier parent is detached
                // first, because Android refuses to add a view that already has a parent.
                var titleView = TitleItem.View;
                if (titleView != null)
                {
                    if (titleView.Parent is ViewGroup viewGroup)
                    {
                        viewGroup.RemoveView(titleView);
                    }
                    toolbar.AddView(titleView);
                }
            }

            #endregion

            #region RightItems

            if (RightButtonItems?.Any() ?? false)
            {
                // True when a visible item whose exact type is ToolbarSearchBarItem is present;
                // subclasses do not count. In that case the group width is -1 (MatchParent) so the
                // search bar can stretch, otherwise -2 (WrapContent).
                var minusOne = RightButtonItems.Any(it => it.GetType() == typeof(ToolbarSearchBarItem) && it.IsVisible);
                var linearLayout = new LinearLayout(Context)
                {
                    LayoutParameters = new Toolbar.LayoutParams(minusOne ? -1 : -2, ViewGroup.LayoutParams.WrapContent)
                    {
                        Gravity = GravityFlags.Right | GravityFlags.CenterVertical
                    },
                    Orientation = Orientation.Horizontal
                };
                toolbar.AddView(linearLayout);
                // For the right group, anything on the left (an icon, left items or a title)
                // counts as a neighbour before the first item, and nothing counts as lying after
                // the last. A search bar placed last therefore always gets the end margin.
                var onlyControlButtonsPresented = IconResId > 0 || IconDrawable != null || (LeftButtonItems?.Any() ?? false) || TitleItem != null;
                var anotherRightItemsPresented = false;
                setItems(Context, RightButtonItems, linearLayout, onlyControlButtonsPresented, anotherRightItemsPresented);
            }

            #endregion

            // Adds the items in order to layout. On first use, each known item type has its view
            // inflated straight into the layout and stored on the item; after that, the stored
            // view is re-added. Items of any other type are skipped.
            void setItems(Context context, IEnumerable<ToolbarBaseItem> items, ViewGroup layout, bool hasAnotherLeftItems, bool hasAnotherRightItems)
            {
                int getDimensionInt(int ty) => DimensionExtension.GetDimensionInt(context.Resources, ty);

                // The sequence is walked once for Count and again for each ElementAt, so it must
                // yield the same items on every enumeration.
                var count = items.Count();
                for (var i = 0; i < count; i++)
                {
                    var toolbarItem = items.ElementAt(i);

                    // An existing view is detached from its current parent first, because the
                    // branches below add it to this layout.
                    if (toolbarItem.View != null)
                        ((ViewGroup)toolbarItem.View.Parent).RemoveView(toolbarItem.View);

                    if (toolbarItem is ToolbarImageButtonItem imageButtonItem)
                    {
                        // inflateView already adds the new view to the layout, so AddView is
                        // called only on the reuse path.
                        if (imageButtonItem.Button == null)
                            imageButtonItem.Button = inflateView(context, Resource.Layout.item_image_button_toolbar, layout) as ImageButton;
                        else
                            layout.AddView(imageButtonItem.View);
                    }
                    else if (toolbarItem is ToolbarTextButtonItem textButtonItem)
                    {
                        if (textButtonItem.Button == null)
                            textButtonItem.Button = inflateView(context, Resource.Layout.item_text_button_toolbar, layout) as Button;
                        else
                            layout.AddView(textButtonItem.View);
                    }
                    else if (toolbarItem is ToolbarLoaderItem loaderItem)
                    {
                        if (loaderItem.ProgressBar == null)
                            loaderItem.ProgressBar = inflateView(context, Resource.Layout.item_loader_toolbar, layout) as ProgressBar;
                        else
                            layout.AddView(loaderItem.View);
                    }
                    else if (toolbarItem is ToolbarSearchBarItem searchBarItem)
                    {
                        if (searchBarItem.SearchBarLayout == null)
                            searchBarItem.SearchBarLayout = inflateView(context, Resource.Layout.item_searchbar_toolbar, layout) as LinearLayout;
                        else
                            layout.AddView(searchBarItem.View);

                        var searchBarStartMargin = 0;
                        var searchBarEndMargin = 0;
                        // Margins apply only at the edges of the group. For example, in a right
                        // group [search, button] with a title present, the search bar is first but
                        // has a neighbour and is not last, so both of its margins stay 0.
                        if (i == 0 && !hasAnotherLeftItems)
                            searchBarStartMargin = getDimensionInt(Resource.Dimension.margin_horizontal);
                        if (i == count - 1 && !hasAnotherRightItems)
                            searchBarEndMargin = getDimensionInt(Resource.Dimension.margin_horizontal);
                        // The margins take effect only when the layout params are
                        // LinearLayout.LayoutParams; otherwise the search bar keeps whatever
                        // margins it had.
                        if (searchBarItem.SearchBarLayout.LayoutParameters is LinearLayout.LayoutParams layoutParams)
                            layoutParams.SetMargins(searchBarStartMargin, 0, searchBarEndMargin, 0);
                    }
                    else if (toolbarItem is ToolbarStatusItem statusItem)
                    {
                        if (statusItem.View == null)
                            statusItem.SetView(inflateView(context, Resource.Layout.item_status_toolbar, layout), Resource.Id.textTextView, Resource.Id.iconImageView);
                        else
                            layout.AddView(statusItem.View);

                        // A status item gets the horizontal padding on both sides wherever it sits
                        // in the group.
                        var margin = getDimensionInt(Resource.Dimension.margin_horizontal);
                        statusItem.View.SetPadding(margin, 0, margin, 0);
                    }
                }

            }
            // Inflates with attachToRoot false so the layout params are generated from root, then
            // adds the view by hand; with a null root the view is returned unattached.
            View inflateView(Context context, Int32 resource, ViewGroup root)
            {
                var view = LayoutInflater.From(context).Inflate(resource, root, false);

                root?.AddView(view);

                return view;
            }
        }

        /// <summary>
        /// Объект заголовка
        /// </summary>
        public virtual ToolbarBaseItem TitleItem => null;

        /// <summary>
        /// Кнопки слева, если есть больше одной - кнопки будут располагаться горизонтально
        /// </summary>
        public virtual IEnumerable<ToolbarBaseItem> LeftButtonItems => Enumerable.Empty<ToolbarBaseItem>();

        /// <summary>
        /// Кнопки справа, если есть больше одной - кнопки будут располагаться горизонтально
        /// </summary>
        public virtual IEnumerable<ToolbarBaseItem> RightButtonItems => Enumerable.Empty<ToolbarBaseItem>();

        /// <inheritdoc />
        public virtual bool IsTabBarVisible => false;

        /// <summary>
        /// Id цвета навигационной панели
        /// </summary>
        public virtual int NavBarColorId => this.AppBarColorResId;

        /// <summary>
        /// Цвет навигационной панели, в приоритете <see cref="NavBarColorId"/>
        /// </summary>
        public virtual Color? NavBarColor => this.AppBarColor;
    }
}
