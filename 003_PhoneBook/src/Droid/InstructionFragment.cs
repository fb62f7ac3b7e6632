/*
 * Shows a full-screen modal with a list of numbered instruction steps, each with an optional
 * image, and closes when the header's close control or the confirm button is tapped. Subclasses
 * supply the steps through GetSteps, which is called when the content view is built. The adapter
 * keeps that array and shows each step's position plus one as its number. The margin decoration
 * asks the adapter for per-item margins, and only items before the last get bottom spacing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace PhoneBook.Droid
{
	public abstract class InstructionFragment: BaseModalFragment
	{
		/// <summary>
		/// An immutable step: its text plus an optional drawable resource id. A null id hides the
		/// image.
		/// </summary>
		protected struct InstructionStep
		{
			public string Text { get; private set; }
			public int? ImageId { get; private set; }

			public InstructionStep(string text, int? image)
			{
				Text = text;
				ImageId = image;
			}
		}

		class InstructionStepViewHolder : BaseViewHolder
		{
			private readonly TextView numberTextView;
			private readonly TextView contentTextView;
			private readonly ImageView imageView;

			public InstructionStepViewHolder(View itemView) : base(itemView)
			{
				numberTextView = itemView.FindViewById<TextView>(Resource.Id.number);
				contentTextView = itemView.FindViewById<TextView>(Resource.Id.instructionStep);
				imageView = itemView.FindViewById<ImageView>(Resource.Id.image);
			}

			public void SetData(int number, InstructionStep step)
			{
				// The number gets a trailing period, so position 0 binds as "1."
				numberTextView.Text = $"{number}.";
				contentTextView.Text = step.Text;

				// Visibility is set on both branches because a recycled holder may still show the
				// image from an earlier step.
				if (step.ImageId.HasValue)
				{
					imageView.SetImageResource(step.ImageId.Value);
					ViewUtil.SetVisibility(imageView, true);
				}
				else
					ViewUtil.SetVisibility(imageView, false);
			}
		}

		class InstructionAdapter : RecyclerView.Adapter, IItemMarginAdapter
		{
			private readonly InstructionStep[] steps;
			public InstructionAdapter(InstructionStep[] steps)
			{
				this.steps = steps;
			}

			public override int ItemCount => steps.Length;

			public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
			{
				var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_make_decision_instruction, parent, false);
				return new InstructionStepViewHolder(itemView);
			}

			public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
			{
				(holder as InstructionStepViewHolder).SetData(position + 1, steps[position]);
			}

			/// <summary>
			/// Only items before the last get a bottom margin. With three steps, positions 0 and 1
			/// get spacing and position 2 gets an empty rect, so no gap follows the list.
			/// </summary>
			public Android.Graphics.Rect GetMarginsForItem(RecyclerView.ViewHolder viewHolder)
			{
				var position = viewHolder.AbsoluteAdapterPosition;
				var rect = new Android.Graphics.Rect();
				if(position < ItemCount - 1)
				{
					rect.Bottom = Android.App.Application.Context.Resources.GetDimensionInt(Resource.Dimension.margin_verticalInBigContent);
				}
				return rect;
			}
		}

		private MakeDecisionHeaderView headerView;
		private RecyclerView recyclerView;
		private Button button;
		protected override bool InFullScreen => true;

		/// <summary>
		/// The order of the returned array sets the numbering shown to the user.
		/// </summary>
		protected abstract InstructionStep[] GetSteps();

		protected override View OnCreateContentView(LayoutInflater inflater)
		{
			var view = inflater.Inflate(Resource.Layout.fragment_make_decision_instruction, null);
			headerView = view.FindViewById<MakeDecisionHeaderView>(Resource.Id.header);
			headerView.InnerOffsetHorizontal = Context.Resources.GetDimensionInt(Resource.Dimension.margin_defHorizontal);
			headerView.CloseClicked += (sender, args) => Dismiss();

			recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
			recyclerView.SetAdapter(new InstructionAdapter(GetSteps()));
			recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
			recyclerView.AddItemDecoration(new ItemMarginDecoration());

			button = view.FindViewById<Button>(Resource.Id.confirmButton);
			// The confirm button only closes the modal, just as the header's close control does.
			button.Click += (sender, args) => Dismiss();
			return view;
		}
	}
}
