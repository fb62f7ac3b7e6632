/*
 * A bottom-sheet picker of text templates. The template type comes from Arguments. The list is
 * fetched when the dialog is set up, and a private tree adapter shows either the common or the
 * personal category. Two toggle buttons switch the category, which re-filters the stored list and
 * rebuilds the tree. The selected button is restyled and made non-clickable. Templates are grouped
 * by ParentId into expandable composites, each given an extra first child that inserts only the
 * parent's own text. Picking a leaf raises TextTemplateSelected, forwarded straight from the
 * adapter. The sheet's height is clamped between a minimum dimension, a caller-set preferred
 * height and the screen below the status bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Content;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using Utility;
using PhoneBook.Droid.Utility;
using Utility.Logger;
using AndroidX.Core.View;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
    public class TextTemplateFragment : BaseModalFragment
    {
        TextTemplateType textTemplateType;

        Button commonButton, personalButton;
        ImageButton closeButton;
        RecyclerView recyclerView;
        /// <summary>
        /// Created with the fragment and kept for its whole life. It holds the full downloaded list
        /// and the current category.
        /// </summary>
        readonly TextTemplateAdapter adapter = new TextTemplateAdapter();

        /// <summary>
        /// Each LoadData call cancels the previous source, so a response that arrives after a newer
        /// load has started is dropped.
        /// </summary>
        CancellationTokenSource cts;

        /// <summary>
        /// Pixel heights. preferredHeight stays 0 until SetPreferredHeight is called, so minHeight
        /// wins by default.
        /// </summary>
        int minHeight, preferredHeight;

        const string TextTemplateTypeKey = "text_template_type";

        public static TextTemplateFragment NewInstance(TextTemplateType type)
        {
            // The type is also kept in Arguments, so it is restored if the system recreates the
            // fragment.
            var fragment = new TextTemplateFragment { textTemplateType = type };
            var args = new Bundle();
            args.PutInt(TextTemplateTypeKey, (int)type);
            fragment.Arguments = args;
            return fragment;
        }

        /// <summary>
        /// Setting this re-filters the adapter for the new category and then restyles both buttons.
        /// </summary>
        bool IsPersonal
        {
            get => adapter.IsPersonal;
            set
            {
                adapter.SetIsPersonal(value);
                UpdateButtons();
            }
        }

        string LogTag => "TextTemplateFragment";
        public override int Theme => Resource.Style.BottomSheetDialogTheme;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Reads the type back from Arguments as well, which covers a fragment built without
            // NewInstance's field assignment. Without the key, the enum keeps its default value.
            if (Arguments != null && Arguments.ContainsKey(TextTemplateTypeKey))
                textTemplateType = (TextTemplateType)Arguments.GetInt(TextTemplateTypeKey);
            minHeight = GetDimensionInt(Resource.Dimension.bottom_sheet_min_height);
        }

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var view = inflater.Inflate(Resource.Layout.text_templates_fragment, null, false);

            commonButton = view.FindViewById<Button>(Resource.Id.common_button);
            commonButton.Click += CommonButton_Click;

            personalButton = view.FindViewById<Button>(Resource.Id.my_button);
            personalButton.Click += MySelectionButton_Click;

            closeButton = view.FindViewById<ImageButton>(Resource.Id.close_button);
            closeButton.Click += CloseButton_Click;

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            recyclerView.AddItemDecoration(new VerticalDividerItemDecoration(Context)
            {
                Drawable = Context.GetDrawable(Resource.Drawable.divider),
                LeftOffset = GetDimensionInt(Resource.Dimension.activity_horizontal_margin),
            });
            adapter.RecyclerView = recyclerView;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Recomputes the height on every resume, reading the window's visible frame at that
            // moment.
            UpdateHeight();
        }

        public override void SetupDialog(Android.App.Dialog dialog, int style)
        {
            base.SetupDialog(dialog, style);
            // Loading starts from SetupDialog, so each dialog setup triggers a fresh fetch that
            // cancels any earlier one.
            LoadData();
        }

        public void SetPreferredHeight(int preferredHeight)
        {
            // The value is kept even when no content view exists yet. It is applied now if layout
            // parameters are available, otherwise at the next OnResume.
            this.preferredHeight = preferredHeight;
            UpdateHeight();
        }

        private void UpdateHeight()
        {
            // Takes the top of the window's visible display frame as the status-bar height. With
            // no activity the rectangle stays empty, and Top is 0.
            int getStatusBarHeight()
            {
                var rect = new Rect();
                Activity?.Window.DecorView.GetWindowVisibleDisplayFrame(rect);

                return rect.Top;
            }

            // Applies only when the content view has layout parameters, and sets the height on
            // them directly. Example: minHeight 300 and preferred 0 give 300. With a 1920 screen
            // and a 60 status bar, preferred 1500 gives 1500 and preferred 2500 is capped at 1860.
            if (DialogContentView?.LayoutParameters is { } layoutParams)
                layoutParams.Height = Math.Min(Math.Max(minHeight, preferredHeight), Context.Resources.DisplayMetrics.HeightPixels - getStatusBarHeight());
        }

        private void LoadData()
        {
            cts?.Cancel();
            cts = new CancellationTokenSource();
            // Runs without awaiting. Exceptions are caught and logged inside the async overload.
            LoadData(cts.Token).DoNotAwait();
        }

        private async Task LoadData(CancellationToken ct)
        {
            try
            {
                var response = await DataManager.Instance.DocumentsSynchronization.GetTextTemplateList(textTemplateType);

                // The token is not passed to the request. It is only checked afterwards, so a
                // superseded response is never applied to the adapter.
                if (ct.IsCancellationRequested)
                    return;

                adapter.SetData(response);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The adapter keeps whatever data it already
                // had.
                LogManager.LogError(LogTag, ex.Message);
            }
        }

        void SetIsPersonal(bool isPersonal)
        {
            IsPersonal = isPersonal;
            UpdateButtons();
        }

        void UpdateButtons()
        {
            // Turns a color resource id into a Color via the current context.
            Color getColor(int colorId) => new Color(ContextCompat.GetColor(Context, colorId));

            Button selectedButton, unselectedButton;

            if (IsPersonal)
            {
                selectedButton = personalButton;
                unselectedButton = commonButton;
            }
            else
            {
                selectedButton = commonButton;
                unselectedButton = personalButton;
            }

            // The selected button is made non-clickable, so tapping the active category again does
            // nothing.
            selectedButton.Clickable = false;
            selectedButton.SetTextColor(getColor(Resource.Color.white));
            selectedButton.SetBackgroundResource(Resource.Drawable.rounded_corners_background);

            unselectedButton.Clickable = true;
            unselectedButton.SetTextColor(getColor(Resource.Color.selected));
            unselectedButton.SetBackgroundResource(Resource.Drawable.rounded_corners_background_white);
        }

        void CommonButton_Click(object sender, EventArgs e)
        {
            IsPersonal = false;
        }

        void MySelectionButton_Click(object sender, EventArgs e)
        {
            IsPersonal = true;
        }

        void CloseButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        /// <summary>
        /// Handlers are attached directly to the adapter's event, so the sender they receive is the
        /// adapter, not the fragment.
        /// </summary>
        public event EventHandler<TextTemplate> TextTemplateSelected
        {
            add => adapter.TextTemplateSelected += value;
            remove => adapter.TextTemplateSelected -= value;
        }

        private class TextTemplateAdapter : TreeRecyclerViewAdapter<TextTemplate>
        {
            /// <summary>
            /// Starts false, so the common category is shown until the personal button is pressed.
            /// </summary>
            public bool IsPersonal { get; private set; }

            private readonly List<TextTemplate> templates = new List<TextTemplate>();

            public event EventHandler<TextTemplate> TextTemplateSelected;

            /// <summary>
            /// Group rows hide the leading icon and keep the chevron. Leaf rows do the reverse,
            /// though BindViewHolderForNode may show the icon again.
            /// </summary>
            protected override RecyclerView.ViewHolder CreateViewHolderForComposite(ViewGroup parent)
            {
                var holder = CreateNodeViewHolder(parent);
                holder.IconView.SetVisibility(false);
                return holder;
            }
            protected override RecyclerView.ViewHolder CreateViewHolderForNode(ViewGroup parent)
            {
                var holder = CreateNodeViewHolder(parent);
                holder.ChevronView.SetVisibility(false);
                return holder;
            }

            protected override void BindViewHolderForComposite(RecyclerView.ViewHolder holder, Composite composite)
            {
                // Expanded groups get the medium font and an up chevron. Collapsed groups get the
                // regular font and a down chevron.
                var typeface = composite.Expanded ? Font.Medium : Font.Regular;
                var iconResource = composite.Expanded ? Resource.Drawable.ic_satellite_chevron_up : Resource.Drawable.ic_satellite_chevron_down;

                var viewHolder = holder as TextTemplateViewHolder;
                viewHolder.TitleView.Text = composite.Data.Title + "...";
                viewHolder.TitleView.SetTypeface(typeface, TypefaceStyle.Normal);
                viewHolder.ChevronView.SetImageResource(iconResource);
            }

            protected override void BindViewHolderForNode(RecyclerView.ViewHolder holder, Node node)
            {
                Color color = Color.Black;

                // The synthetic "any" row added in OnDataUpdated is drawn in gray. All other
                // leaves are black.
                if (node.Data.Id == "any")
                    color = new Color(ContextCompat.GetColor(holder.ItemView.Context, Resource.Color.gray_1));

                var viewHolder = holder as TextTemplateViewHolder;
                viewHolder.TitleView.Text = node.Data.Title;
                viewHolder.TitleView.SetTextColor(color);

                // Only nodes at Level 1 show the document icon. Others hide it explicitly, which
                // also clears the icon on a reused holder.
                if (node.Level == 1)
                {
                    viewHolder.IconView.SetImageResource(Resource.Drawable.ic_documents_a);
                    viewHolder.IconView.SetVisibility(true);
                }
                else
                    viewHolder.IconView.SetVisibility(false);
            }

            protected override void OnNoteSelected(Node node)
            {
                TextTemplateSelected?.Invoke(this, node.Data);
            }

            /// <summary>
            /// Copies the response into the adapter's own list, then rebuilds the tree for the
            /// current category.
            /// </summary>
            public void SetData(List<TextTemplate> templates)
            {
                this.templates.Clear();
                this.templates.AddRange(templates);
                this.OnDataUpdated();
            }

            public void SetIsPersonal(bool isPersonal)
            {
                IsPersonal = isPersonal;
                this.OnDataUpdated();
            }

            private TextTemplateViewHolder CreateNodeViewHolder(ViewGroup parent)
            {
                return new TextTemplateViewHolder(
                    LayoutInflater.From(parent.Context)
                        .Inflate(Resource.Layout.fragment_text_template_item, parent, false));
            }

            private void OnDataUpdated()
            {
                // Keeps only templates of the selected category. Roots are those with no ParentId.
                // A template whose ParentId matches no template in this filtered list is never
                // reached, so it is not shown.
                var templates = this.templates.Where(x => x.Category == (IsPersonal ? TextTemplateCategory.PERSONAL : TextTemplateCategory.COMMON)).ToList();
                var rootItems = templates.Where(x => x.ParentId == null).ToList();

                List<Node> nodes = new List<Node>();

                foreach (var item in rootItems)
                {
                    var children = GetChildrenByNodeId(item.Id, templates);

                    if (children.Any())
                    {
                        Composite composite = new Composite { Data = item };
                        // Adds a synthetic first child, with Id "any" and the root's Text, so
                        // choosing it inserts only the root's own text. Only roots that have
                        // children get this row.
                        children.Insert(0, new TextTemplate() { ParentId = item.Id, Id = "any", Title = "Вставить только первую часть", Text = item.Text });

                        // Builds the subtree under the root, nesting a composite for every child
                        // that has children of its own.
                        AppendChildrenRecursive(composite, templates, children);
                        nodes.Add(composite);
                    }
                    else
                    {
                        // A root without children becomes a plain selectable node.
                        Node node = new Node { Data = item };
                        nodes.Add(node);
                    }
                }

                SetRootNodes(nodes);
                NotifyDataSetChanged();
            }

            private List<TextTemplate> GetChildrenByNodeId(string parentId, List<TextTemplate> list)
            {
                // A linear scan of the list on every call.
                return list.Where(x => x.ParentId == parentId).ToList();
            }

            private void AppendChildrenRecursive(Composite composite, List<TextTemplate> searchCollection, List<TextTemplate> children)
            {
                foreach (var item in children)
                {
                    var nextChildren = GetChildrenByNodeId(item.Id, searchCollection);

                    if (nextChildren.Any())
                    {
                        var current = new Composite { Data = item, Level = composite.Level };
                        AppendChildrenRecursive(current, searchCollection, nextChildren);
                        composite.AddChild(current);
                    }
                    else
                    {
                        var node = new Node { Data = item };
                        composite.AddChild(node);
                    }

                    // Removes each processed child from the filtered working list, not from the
                    // stored templates, so later lookups no longer find it.
                    searchCollection.Remove(item);
                }
            }
        }

        private class TextTemplateViewHolder : BaseViewHolder
        {
            /// <summary>
            /// Looks up the icon, title and chevron views once per holder, so binding does not
            /// search the layout again.
            /// </summary>
            public TextTemplateViewHolder(View itemView) : base(itemView)
            {
                IconView = ItemView.FindViewById<ImageView>(Resource.Id.icon_image_view);
                TitleView = ItemView.FindViewById<TextView>(Resource.Id.title_text_view);
                ChevronView = ItemView.FindViewById<ImageView>(Resource.Id.chevron_image_view);
            }

            public ImageView IconView { get; private set; }
            public TextView TitleView { get; private set; }
            public ImageView ChevronView { get; private set; }
        }
    }
}
