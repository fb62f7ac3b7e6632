/*
 * Shows a paged, single-choice list of orders for one document inside a choose sheet, with
 * loading, data, empty and error states. NewInstance stores the document id and the optional
 * selected order id in the fragment Arguments. OnCreate builds the DataAdapter, and the first
 * OnResume requests page 0. LoadData fetches pages of ten from DataManager, then on the UI thread
 * replaces or appends adapter rows and switches Mode; UpdateMode shows the matching child views
 * and animates the content height. Binding the last row requests the next page, and a row click is
 * re-raised as Choosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Com.Airbnb.Lottie;

using PhoneBook.Core;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using PhoneBook.Droid.Utility;
using Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
	public class ChooseOrderFragment : BaseChooseFragment<ViewGroup>, ValueAnimator.IAnimatorUpdateListener
	{
		/// <summary>
		/// Keys into Arguments; the values live in the fragment's Bundle, so Android keeps them
		/// when it recreates the fragment.
		/// </summary>
		private const string docServerIdArgTag = "documentServerId";
		private const string selectedOrderServerIdArgTag = "selectedOrderServerId";
		private const string DocumentContextArgKey = "documentContextArg";

		private DataAdapter adapter;
		/// <summary>
		/// Set after the first LoadData(0), so later OnResume calls do not reload the list.
		/// </summary>
		private bool triedToLoad;

		/// <summary>
		/// Source for the load in flight; each new LoadData cancels the previous one, so only the
		/// newest reply is applied.
		/// </summary>
		private CancellationTokenSource loadCts;
		private int pageNumber;
		/// <summary>
		/// True only between a reply that reported HasMore and the next request, which blocks
		/// duplicate page requests while one is in flight.
		/// </summary>
		private bool canLoadNext;

		/// <summary>
		/// Starts as Loading, the enum's zero value, so the first UpdateMode shows the animated
		/// loader.
		/// </summary>
		private Mode mode;

		private FrameLayout loaderLayout;
		private LottieAnimationView loaderAnimView;
		private RecyclerView recyclerView;
		private ChooseItemEmptyView emptyView;
		private TextView errorLabel;
		private LinearLayout footerLoaderLayout;

		/// <summary>
		/// An empty or null selectedOrderServerId is not written, so SelectedOrderServerId later
		/// reads back null.
		/// </summary>
		public static ChooseOrderFragment NewInstance(string documentServerId, string selectedOrderServerId)
		{
			var fragment = new ChooseOrderFragment()
			{
				DocumentServerId = documentServerId,
			};

			if(!string.IsNullOrEmpty(selectedOrderServerId))
			{
				fragment.SelectedOrderServerId = selectedOrderServerId;
			}

			return fragment;
		}

		#region - Properties -

		private string LogTag => nameof(ChooseOrderFragment);

		private string ErrorText => "Не удалось загрузить поручения";

		private string NoDataText => "Нет поручений для выбора";

		private string DocumentServerId
		{
			get
			{
				return Arguments?.GetString(docServerIdArgTag);
			}
			set
			{
				if(Arguments == null)
				{
					Arguments = new Bundle();
				}

				Arguments.PutString(docServerIdArgTag, value);
			}
		}

		/// <summary>
		/// Setting it also moves the adapter's highlight once the adapter exists; before OnCreate
		/// only the Bundle is written.
		/// </summary>
		private string SelectedOrderServerId
		{
			get
			{
				return Arguments?.GetString(selectedOrderServerIdArgTag);
			}
			set
			{
				if(Arguments == null)
				{
					Arguments = new Bundle();
				}

				Arguments.PutString(selectedOrderServerIdArgTag, value);

				adapter?.SetSelectedOrderServerId(value);
			}
		}

		/// <summary>
		/// Kept in Arguments as its ToString text and parsed back by DocumentContext.FromString on
		/// every read.
		/// </summary>
		public DocumentContext DocumentContext
		{
			get
			{
				var contextStr = Arguments?.GetString(DocumentContextArgKey);
				return DocumentContext.FromString(contextStr);
			}
			set
			{
				if(Arguments == null)
				{
					Arguments = new Bundle();
				}

				Arguments.PutString(DocumentContextArgKey, value?.ToString());
			}
		}

		public override string HeaderText => "В ответ на поручение";

		# endregion

		#region - Events -

		public event EventHandler<ResolutionOrderReference> Choosed;

		#endregion

		#region - Methods -

		#region - Overrides -

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Created here so SubscribeEvents and CreateContentView find it; the stored selection
			// is handed over at the same time.
			if(adapter == null)
			{
				adapter = new DataAdapter();
				adapter.SetSelectedOrderServerId(SelectedOrderServerId);
			}
		}

		public override void OnResume()
		{
			base.OnResume();

			// Only the first resume loads, and page 0 resets the list.
			if(!triedToLoad)
			{
				LoadData(0);
				triedToLoad = true;
			}
		}

		/// <summary>
		/// Relies on adapter being created in OnCreate; LastItemReached drives paging and
		/// ItemClicked is forwarded as Choosed.
		/// </summary>
		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();

			adapter.LastItemReached += Adapter_LastItemReached;
			adapter.ItemClicked += Adapter_ItemClicked;
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			adapter.LastItemReached -= Adapter_LastItemReached;
			adapter.ItemClicked -= Adapter_ItemClicked;
		}

		# endregion

		#region - Event handlers -

		private void OnLastItemReached()
		{
			LoadNextDataIfCan();
		}

		private void OnItemSelected(ResolutionOrderReference item)
		{
			SelectedOrderServerId = item.Order.ServerId;

			Choosed?.Invoke(this, item);
		}

		#endregion

		#region - Controller callbacks -

		private void Adapter_LastItemReached(object sender, EventArgs e)
		{
			LoadNextDataIfCan();
		}

		private void Adapter_ItemClicked(object sender, ResolutionOrderReference orderReference)
		{
			Choosed?.Invoke(this, orderReference);
		}

		#endregion

		#region - Data methods -

		private void LoadData(int pageNum)
		{
			// Cancelling the older token makes its reply be dropped once its await returns, so a
			// slow earlier page cannot overwrite a newer result.
			loadCts?.Cancel();
			loadCts = new CancellationTokenSource();

			// Cleared before the request, so further LastItemReached events are ignored until the
			// reply sets it again from HasMore.
			canLoadNext = false;

			LoadData(pageNum, loadCts.Token).DoNotAwait();
		}

		/// <summary>
		/// Example: after page 2 replied with HasMore true, reaching the last row requests page 3;
		/// after a reply with HasMore false nothing happens.
		/// </summary>
		private void LoadNextDataIfCan()
		{
			if(canLoadNext)
			{
				LoadData(pageNumber + 1);
			}
		}

		private async Task LoadData(int pageNum, CancellationToken ct)
		{
			LogManager.LogTrace(LogTag, $"Loading order references for document (id={DocumentServerId}) pageNum={pageNum}");

			// Page 0 is a full reload that may switch to NoData or Error; later pages only append
			// and use the footer loader.
			var isReloading = pageNum == 0;

			try
			{
				if(!isReloading)
				{
					AndroidUtilities.RunOnUIThread(ShowFooterLoader);
				}

				// Asks for ten items of the given page for the document, with the current selected
				// order id and document context.
				var reply = await DataManager.Instance.DocumentsSynchronization.GetResolutionOrderReferenceList(DocumentServerId,
					SelectedOrderServerId, 10, pageNum, DocumentContext);

				// Cancellation is checked only after the request completes; a superseded reply is
				// discarded here, and finally still hides its footer loader.
				if(ct.IsCancellationRequested)
				{
					return;
				}

				pageNumber = pageNum;
				canLoadNext = reply.HasMore;

				var newData = reply.List;

				AndroidUtilities.RunOnUIThread(() =>
				{
					if(isReloading)
					{
						if(newData.Any())
						{
							adapter.SetData(newData);
							SetMode(Mode.Data);
						}
						else
						{
							SetMode(Mode.NoData);
						}
					}
					else
					{
						adapter.AddData(newData);
						SetMode(Mode.Data);
					}
				});
			}
			catch(Exception e)
			{
				LogManager.LogError(LogTag, e.ToString());

				// A failed later page is only logged: the rows already shown stay, and canLoadNext
				// stays false, so no further pages are requested.
				if(isReloading)
				{
					AndroidUtilities.RunOnUIThread(() =>
					{
						SetMode(Mode.Error);
					});
				}
			}
			finally
			{
				// Runs on success, on failure and on the cancelled return alike, so the footer
				// loader shown for a later page is always hidden.
				if(!isReloading)
				{
					AndroidUtilities.RunOnUIThread(HideFooterLoader);
				}
			}
		}

		# endregion

		#region - View -

		private int BottomOffset => (int)ViewUtil.DpToPx(40);

		/// <summary>
		/// Stacks, top to bottom, the full-size loader, the list, the empty view, the error label
		/// and the footer loader; UpdateMode picks which of them are visible.
		/// </summary>
		protected override ViewGroup CreateContentView()
		{
			var rootView = new LinearLayout(Context)
			{
				Orientation = Orientation.Vertical,
			};

			var layoutInflater = LayoutInflater.From(Context);

			loaderLayout = layoutInflater.Inflate(Resource.Layout.view_simple_loader, null) as FrameLayout;
			loaderLayout.LayoutParameters = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, (int)ViewUtil.DpToPx(200))
			{
				BottomMargin = BottomOffset,
			};
			ViewUtil.SetVisibility(loaderLayout, false);
			rootView.AddView(loaderLayout);

			loaderAnimView = loaderLayout.FindViewById<LottieAnimationView>(Resource.Id.loaderAnimLayout);
			loaderAnimView.RepeatCount = -1;
			loaderAnimView.SetAnimation("BlueDotsLoader.json");

			var loaderDescLabel = loaderLayout.FindViewById<TextView>(Resource.Id.loaderDescLabel);
			loaderDescLabel.Text = GetText(Resource.String.loading_data);

			recyclerView = new RecyclerView(Context)
			{
				LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, 1f)
			};
			recyclerView.SetAdapter(adapter);
			recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
			rootView.AddView(recyclerView);

			var innerOffset = GetDimensionInt(Resource.Dimension.dialog_bl_margin_x);
			var vOffset = (int)ViewUtil.DpToPx(14);

			emptyView = new ChooseItemEmptyView(Context)
			{
				InnerOffsetHorizontal = innerOffset,
				LayoutParameters = new ViewGroup.MarginLayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
				{
					BottomMargin = BottomOffset,
				},
			};
			emptyView.SetTitle(NoDataText);
			rootView.AddView(emptyView);

			errorLabel = new TextView(Context)
			{
				Text = ErrorText,
				TextAlignment = TextAlignment.Center,
				Typeface = Font.Regular,
				LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
			};
			errorLabel.SetTextColor(ViewUtil.GetColor(Resource.Color.text_gray, null));
			errorLabel.SetTextSize(ComplexUnitType.Sp, 16);
			errorLabel.SetPadding(innerOffset, vOffset, innerOffset, vOffset + BottomOffset);
			rootView.AddView(errorLabel);

			// Footer loader.
			var footerLoaderInnerOffset = (int)ViewUtil.DpToPx(10);

			footerLoaderLayout = new LinearLayout(Context)
			{
				Orientation = Orientation.Vertical,
			};

			footerLoaderLayout.SetPadding(innerOffset, footerLoaderInnerOffset, innerOffset, footerLoaderInnerOffset);
			ViewUtil.SetVisibility(footerLoaderLayout, false);
			rootView.AddView(footerLoaderLayout);

			var loaderSize = GetDimensionInt(Resource.Dimension.progress_bar_normal_size);
			
			var loaderProgress = new ProgressBar(Context)
			{
				Indeterminate = true,
				IndeterminateTintList = ViewUtil.GetColorStateList(Resource.Color.progressActive),
				IndeterminateTintMode = PorterDuff.Mode.SrcAtop,
				LayoutParameters = new LinearLayout.LayoutParams(loaderSize, loaderSize)
				{
					Gravity = GravityFlags.Center,
				},
			};
			footerLoaderLayout.AddView(loaderProgress);

			var footerDescLabel = new TextView(Context)
			{
				Text = GetText(Resource.String.loading_data),
				TextAlignment = TextAlignment.Center,
				Typeface = Font.Regular,
				LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
				{
					Gravity = GravityFlags.Center,
					TopMargin = (int)ViewUtil.DpToPx(6),
				},
			};
			footerDescLabel.SetTextSize(ComplexUnitType.Sp, 14);
			footerDescLabel.SetTextColor(ViewUtil.GetColor(Resource.Color.text_gray70, null));
			footerLoaderLayout.AddView(footerDescLabel);

			return rootView;
		}

		protected override void ConfigureContentView(ViewGroup contentView)
		{
			base.ConfigureContentView(contentView);

			UpdateMode();
		}

		/// <summary>
		/// Returns early when the mode is unchanged, which avoids re-measuring and re-animating on
		/// repeated Data results from paging.
		/// </summary>
		private void SetMode(Mode mode)
		{
			if(this.mode == mode)
			{
				return;
			}

			this.mode = mode;

			UpdateContentView();
		}

		/// <summary>
		/// Measures the content before and after switching visibilities, at the same width, then
		/// animates between the two heights. Example: going from Loading to NoData replaces the 200
		/// dp loader and its 40 dp margin with the empty view's height.
		/// </summary>
		private void UpdateMode()
		{
			var prevHeight = ContentView.MeasuredHeight;

			switch(mode)
			{
				case Mode.Loading:
					ShowLoader();
					ViewUtil.SetVisibility(recyclerView, false);
					ViewUtil.SetVisibility(emptyView, false);
					ViewUtil.SetVisibility(errorLabel, false);
					break;
				case Mode.Data:
					HideLoader();
					ViewUtil.SetVisibility(recyclerView, true);
					ViewUtil.SetVisibility(emptyView, false);
					ViewUtil.SetVisibility(errorLabel, false);
					break;
				case Mode.NoData:
					HideLoader();
					ViewUtil.SetVisibility(recyclerView, false);
					ViewUtil.SetVisibility(emptyView, true);
					ViewUtil.SetVisibility(errorLabel, false);
					break;
				case Mode.Error:
					HideLoader();
					ViewUtil.SetVisibility(recyclerView, false);
					ViewUtil.SetVisibility(emptyView, false);
					ViewUtil.SetVisibility(errorLabel, true);
					break;
			}


			ViewUtil.Measure(ContentView, ContentView.MeasuredWidth);
			var newHeight = ContentView.MeasuredHeight;

			AnimateContentViewHeightIfNeeded(prevHeight, newHeight);
		}

		private void ShowLoader()
		{
			if(loaderAnimView.IsAnimating)
			{
				return;
			}

			loaderAnimView.SetAnimation("BlueDotsLoader.json");
			loaderAnimView.PlayAnimation();

			ViewUtil.SetVisibility(loaderLayout, true);
		}

		private void HideLoader()
		{
			loaderAnimView.CancelAnimation();
			loaderAnimView.ClearAnimation();
			ViewUtil.SetVisibility(loaderLayout, false);
		}

		private void ShowFooterLoader()
		{
			ViewUtil.SetVisibility(footerLoaderLayout, true);
		}

		private void HideFooterLoader()
		{
			ViewUtil.SetVisibility(footerLoaderLayout, false);
		}

		/// <summary>
		/// Equal heights skip the animation; otherwise a 350 ms accelerate-decelerate ValueAnimator
		/// reports each height to OnAnimationUpdate on this fragment.
		/// </summary>
		private void AnimateContentViewHeightIfNeeded(int prevHeight, int newHeight)
		{
			if(prevHeight == newHeight)
			{
				return;
			}

			var animator = new ValueAnimator();
			animator.SetIntValues(prevHeight, newHeight);
			animator.SetDuration(350);
			animator.AddUpdateListener(this);

			var animSet = new AnimatorSet();
			animSet.Play(animator);
			animSet.SetInterpolator(new AccelerateDecelerateInterpolator());
			animSet.Start();
		}

		/// <summary>
		/// Writes each animated height into the content view's layout params and requests a layout,
		/// so the container resizes frame by frame; the value arrives as a Java Integer because
		/// SetIntValues was used.
		/// </summary>
		public void OnAnimationUpdate(ValueAnimator animation)
		{
			var value = (Java.Lang.Integer)animation.AnimatedValue;
			ContentView.LayoutParameters.Height = value.IntValue();
			ContentView.RequestLayout();
		}

		# endregion

		#endregion

		/// <summary>
		/// Holds the loaded rows and at most one highlighted row, found by matching Order.ServerId;
		/// the id is kept so a row arriving on a later page can still be highlighted.
		/// </summary>
		private class DataAdapter : RecyclerView.Adapter
		{
			private readonly List<ResolutionOrderReference> data = new List<ResolutionOrderReference>();

			private string selectedOrderServerId;
			/// <summary>
			/// Index of the highlighted row in data, or null when none is found.
			/// </summary>
			private int? selectedPosition;

			public DataAdapter()
			{
			}

			public override int ItemCount => data.Count;

			public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
			{
				var context = parent.Context;

				var itemView = new ChooseOrderView(context)
				{
					LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
					InnerOffsetHorizontal = context.Resources.GetDimensionInt(Resource.Dimension.dialog_bl_margin_x),
				};

				itemView.Click += ItemView_Click;

				return new BaseViewHolder<ChooseOrderView>(itemView);
			}

			public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
			{
				var viewHolder = holder as BaseViewHolder<ChooseOrderView>;

				SetDataToItemView(viewHolder.ItemView, position);

				// Binding the last row is the signal to request the next page; posting the event
				// lets the load and its NotifyDataSetChanged run after the current bind pass.
				if(IsLastItem(position))
				{
					AndroidUtilities.RunOnUIThread(() =>
					{
						LastItemReached?.Invoke(this, EventArgs.Empty);
					});
				}
			}

			#region - Data -

			/// <summary>
			/// Replaces all rows and searches the whole list for the selected id, redrawing the old
			/// and new highlighted rows if the match moved.
			/// </summary>
			public void SetData(IEnumerable<ResolutionOrderReference> newData)
			{
				data.Clear();
				data.AddRange(newData);

				FindSelectedIndex(0);

				NotifyDataSetChanged();
			}

			/// <summary>
			/// Appends rows and searches only the new ones, and only when nothing is highlighted
			/// yet. Example: with 10 rows and no match, adding 10 more searches indices 10 to 19.
			/// </summary>
			public void AddData(IEnumerable<ResolutionOrderReference> newData)
			{
				var prevCount = data.Count;

				data.AddRange(newData);
				if(selectedPosition == null)
				{
					FindSelectedIndex(prevCount);
				}

				NotifyDataSetChanged();
			}

			/// <summary>
			/// Takes the first row whose Order.ServerId equals the id and notifies the old and new
			/// positions so each redraws its selected state; an unchanged position returns without
			/// notifying.
			/// </summary>
			public void SetSelectedOrderServerId(string selectedOrderServerId)
			{
				this.selectedOrderServerId = selectedOrderServerId;

				var prevPosition = selectedPosition;
				int? newPosition = null;

				for(int i = 0; i < data.Count; i++)
				{
					if(data[i].Order.ServerId == selectedOrderServerId)
					{
						newPosition = i;
						break;
					}
				}

				if(prevPosition == newPosition)
				{
					return;
				}

				selectedPosition = newPosition;

				if(prevPosition != null)
				{
					NotifyItemChanged(prevPosition.Value);
				}

				if(newPosition != null)
				{
					NotifyItemChanged(newPosition.Value);
				}
			}

			#endregion

			private void SetDataToItemView(ChooseOrderView itemView, int position)
			{
				itemView.Tag = position;

				itemView.SetSelected(position == selectedPosition);
				itemView.SetSeparatorVisibility(position < data.Count - 1);
				itemView.SetData(data[position]);
			}

			/// <summary>
			/// An empty or null id clears the highlight; when the index changes, both affected rows
			/// are notified.
			/// </summary>
			private void FindSelectedIndex(int startIndex)
			{
				var prevIndex = selectedPosition;
				int? newIndex = null;

				if(!string.IsNullOrEmpty(selectedOrderServerId))
				{
					for(int i = startIndex; i < data.Count; i++)
					{
						if(data[i].Order.ServerId == selectedOrderServerId)
						{
							newIndex = i;
							break;
						}
					}
				}

				if(prevIndex == newIndex)
				{
					return;
				}

				selectedPosition = newIndex;

				if(prevIndex != null)
				{
					NotifyItemChanged(prevIndex.Value);
				}

				if(newIndex != null)
				{
					NotifyItemChanged(newIndex.Value);
				}
			}

			private bool IsLastItem(int index)
			{
				return index == data.Count - 1;
			}

			private void ItemView_Click(object sender, EventArgs e)
			{
				var itemView = sender as ChooseItemView;

				var prevPosition = selectedPosition;
				var position = (int)itemView.Tag;

				if(selectedPosition == position)
				{
					return;
				}

				// The id is updated along with the position, so a later SetData search finds the
				// same order again.
				selectedOrderServerId = data[position].Order.ServerId;
				selectedPosition = position;

				if(prevPosition != null)
				{
					NotifyItemChanged(prevPosition.Value);
				}

				NotifyItemChanged(position);

				ItemClicked?.Invoke(this, data[position]);
			}

			public event EventHandler LastItemReached;
			public event EventHandler<ResolutionOrderReference> ItemClicked;
		}

		#region - Nested types -

		private enum Mode
		{
			Loading,
			Data,
			NoData,
			Error,
		}

		#endregion
	}
}
