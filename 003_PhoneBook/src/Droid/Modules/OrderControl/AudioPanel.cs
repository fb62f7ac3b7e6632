/*
 * Android panel for one recorded audio clip: a play/pause button, a seekable waveform, a duration
 * label, record or delete buttons, and an optional recognized-text block underneath. SetAudioPath
 * sets HasAudio from whether the file exists, then loads the waveform and the player. Update then
 * shows or hides the children. The player reports back through the listener callbacks, which
 * refresh the duration label, the play button animation and the waveform's playback marker. The
 * panel does not record or delete itself; it only raises Record and Delete for its owner.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid.Views;
using System;

namespace PhoneBook.Droid.Modules.OrderControl;

public class AudioPanel : BaseViewGroup, ISoundViewPlayerListener
{
	private AnimatedButton playerButton;
	private SoundVisualizerBarView soundVisualizerView;
	private TextView timeView;
	private ImageButton recordButton;
	private ImageButton deleteButton;
	private TextView recogrizedTextView;
	public bool HasAudio { get; private set; }

	/// <summary>
	/// Starts true; together with HasAudio it decides whether the delete button or the record
	/// button is shown.
	/// </summary>
	private bool editable = true;
	private DefaultSoundViewPlayer player;

	public event EventHandler Record;
	public event EventHandler Delete;

	public AudioPanel(Context context) : base(context)
	{
	}

	public AudioPanel(Context context, IAttributeSet attrs) : base(context, attrs)
	{
	}

	public AudioPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
	{
	}

	public AudioPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
	{
	}

	protected AudioPanel(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
	{
	}

	protected override void Initialize()
	{
		base.Initialize();
		ViewUtil.SetPadding(this, DpToPxInt(8));

		playerButton = new(Context)
		{
			AnimationName = "Pause.json"
		};
		playerButton.SetImage(Resource.Drawable.ic_play);
		playerButton.Click += PlayButton_Click;
		AddView(playerButton);

		soundVisualizerView = new(Context);
		// Seeking works only while playing; percent is a fraction of the whole clip, e.g. 0.25 of
		// a 40000 ms clip seeks to 10000 ms.
		soundVisualizerView.SeekRequested += (s, percent) =>
		{
			if (player.IsPlaying)
			{
				int position = (int)(player.Duration * percent);
				player.SeekTo(position);
			}
		};
		AddView(soundVisualizerView);

		timeView = new TextView(Context);
		timeView.SetTypeface(Font.Regular, default);
		timeView.SetTextColor(ViewUtil.GetColor(Resource.Color.hint));
		timeView.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 15);
		AddView(timeView);

		recordButton = CreateButton(Resource.Drawable.ic_microphone);
		recordButton.Click += RecordButton_Click;
		AddView(recordButton);

		deleteButton = CreateButton(Resource.Drawable.ic_trash);
		deleteButton.Click += DeleteButton_Click;
		AddView(deleteButton);

		recogrizedTextView = new(Context);
		recogrizedTextView.SetTypeface(Font.Regular, default);
		recogrizedTextView.SetTextColor(ViewUtil.GetColor(Resource.Color.icon_tint));
		recogrizedTextView.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 15);
		recogrizedTextView.SetTextIsSelectable(true);
		ViewUtil.MakeGone(recogrizedTextView);
		AddView(recogrizedTextView);

		// Created after all child views, since Update reads player.IsPlaying and the player's
		// callbacks write to timeView and soundVisualizerView.
		player = new DefaultSoundViewPlayer(this);

		Update();
	}

	/// <summary>
	/// Lays out one 44 dp row: the player button on the left, then, from the right edge inward,
	/// record, delete and the time label; the waveform gets the width left between them. Recognized
	/// text spans the full width 16 dp below the row. With needLayout false children are measured;
	/// with true they are placed using the MeasuredWidth/Height from that earlier pass. The
	/// returned height is top padding + 44 dp + optional gap and text + bottom padding.
	/// </summary>
	protected override Size MeasureAndLayout(Size size, bool needLayout)
	{
		int viewWidth = size.Width;
		// Shadows the property and serves as the running vertical cursor for the rest of the
		// method.
		int PaddingTop = this.PaddingTop;

		int btnSize = DpToPxInt(44);
		int xStart = this.PaddingLeft;
		int xEnd = viewWidth - this.PaddingRight;
		int spaceBetweenItem = DpToPxInt(16);

		if (ViewUtil.IsVisible(playerButton))
		{
			if (needLayout)
			{
				// Centers the button inside its 44 dp square slot; the record and delete buttons
				// use the same centering.
				ViewUtil.Layout(playerButton, xStart + ((btnSize - playerButton.MeasuredWidth) / 2), PaddingTop + ((btnSize - playerButton.MeasuredHeight) / 2));
			}
			else
			{
				ViewUtil.Measure(playerButton);
			}
			xStart += btnSize + spaceBetweenItem;
		}

		bool firstMeasure = !needLayout;

		if (ViewUtil.IsVisible(recordButton))
		{
			xEnd -= btnSize;

			if (needLayout)
			{
				ViewUtil.Layout(recordButton, xEnd + ((btnSize - recordButton.MeasuredWidth) / 2), PaddingTop + ((btnSize - recordButton.MeasuredHeight) / 2));
			}
			else
			{
				ViewUtil.Measure(recordButton);
			}
			xEnd -= spaceBetweenItem;
		}

		if (ViewUtil.IsVisible(deleteButton))
		{
			xEnd -= btnSize;

			if (needLayout)
			{
				ViewUtil.Layout(deleteButton, xEnd + ((btnSize - deleteButton.MeasuredWidth) / 2), PaddingTop + ((btnSize - deleteButton.MeasuredHeight) / 2));
			}
			else
			{
				ViewUtil.Measure(deleteButton);
			}
			xEnd -= spaceBetweenItem;
		}

		if (ViewUtil.IsVisible(timeView))
		{
			if (firstMeasure)
			{
				ViewUtil.Measure(timeView);
			}

			// The label is right-aligned just left of the record/delete buttons, so xEnd moves
			// left by its width.
			xEnd -= timeView.MeasuredWidth;

			if (needLayout)
			{
				ViewUtil.Layout(timeView, xEnd, PaddingTop + ((btnSize - timeView.MeasuredHeight) / 2));
			}
			xEnd -= spaceBetweenItem;
		}

		if (ViewUtil.IsVisible(soundVisualizerView))
		{
			if (needLayout)
			{
				ViewUtil.Layout(soundVisualizerView, xStart, PaddingTop + ((btnSize - soundVisualizerView.MeasuredHeight) / 2));
			}
			else
			{
				// Whatever is left goes to the waveform, e.g. xStart 80 and xEnd 250 give a 170 px
				// wide waveform.
				int availableWidth = xEnd - xStart;
				ViewUtil.Measure(soundVisualizerView, availableWidth);
			}
		}

		PaddingTop += btnSize;

		if (ViewUtil.IsVisible(recogrizedTextView))
		{
			PaddingTop += DpToPxInt(16);

			if (needLayout)
			{
				ViewUtil.Layout(recogrizedTextView, PaddingLeft, PaddingTop);
			}
			else
			{
				ViewUtil.Measure(recogrizedTextView, viewWidth - this.PaddingLeft - this.PaddingRight);
			}
			PaddingTop += recogrizedTextView.MeasuredHeight;
		}

		PaddingTop += this.PaddingBottom;

		Size result = new(viewWidth, PaddingTop);
		return result;
	}

	public void SetAudioPath(string path)
	{
		// The assignment inside the condition stores and tests HasAudio in one step; a null or
		// missing path gives false.
		if (HasAudio = System.IO.File.Exists(path))
		{
			soundVisualizerView.UpdateVisualizer(path);
			player.SetAudioSource(Context, global::Android.Net.Uri.FromFile(new Java.IO.File(path)));
		}
		else
		{
			// Passing null clears the waveform; Reset drops the player's previous source.
			soundVisualizerView.UpdateVisualizer(null);
			player.Reset();
		}
		Update();
	}

	public void SetRecognizedText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			recogrizedTextView.Text = string.Empty;
			ViewUtil.MakeGone(recogrizedTextView);
		}
		else
		{
			// The icon is tinted with the text's own colors before it is combined with the text.
			Drawable icon = ViewUtil.GetColoredDrawable(Resource.Drawable.ic_m, recogrizedTextView.TextColors);
			recogrizedTextView.TextFormatted = ViewUtil.GetTextFormattedWithIcon(text, icon, true, " ");
			ViewUtil.MakeVisible(recogrizedTextView);
		}
	}

	public void SetEditable(bool editable)
	{
		// Skips the button refresh when the value does not change.
		if (this.editable == editable) return;

		this.editable = editable;
		UpdateEditButtons();
	}

	private ImageButton CreateButton(int imgResId)
	{
		ImageButton button = new(Context);
		button.SetMinimumWidth(0);
		button.SetMinimumHeight(0);
		ViewUtil.SetPadding(button, 0);
		button.SetBackgroundResource(global::Android.Resource.Color.Transparent);
		button.SetImageResource(imgResId);
		return button;
	}

	/// <summary>
	/// All visibility here derives from HasAudio and editable, so call this after either of them
	/// changes.
	/// </summary>
	private void Update()
	{
		ViewUtil.SetVisibility(soundVisualizerView, HasAudio);
		ViewUtil.SetVisibility(timeView, HasAudio);
		UpdatePlayerButton();
		UpdateEditButtons();
	}

	private void UpdatePlayerButton()
	{
		ViewUtil.SetVisibility(playerButton, HasAudio);
		// The pause animation runs only while the button is visible and the player is playing;
		// otherwise it is stopped.
		if (ViewUtil.IsVisible(playerButton) && player.IsPlaying)
		{
			playerButton.StartAnimation();
		}
		else
		{
			playerButton.StopAnimation();
		}
	}

	private void UpdateEditButtons()
	{
		// When editable, exactly one of the two buttons shows: delete if a clip exists, record if
		// not. When not editable, neither shows.
		ViewUtil.SetVisibility(deleteButton, editable && HasAudio);
		ViewUtil.SetVisibility(recordButton, editable && !HasAudio);
	}

	private void PlayButton_Click(object sender, EventArgs e)
	{
		if (player.IsPlaying)
		{
			player.Stop();
		}
		else
		{
			player.Play();
		}
		UpdatePlayerButton();
	}

	private void RecordButton_Click(object sender, EventArgs e)
	{
		Record?.Invoke(this, EventArgs.Empty);
	}

	private void DeleteButton_Click(object sender, EventArgs e)
	{
		// Playback is stopped before Delete is raised, so the clip is no longer playing when the
		// owner handles the event.
		if (player.IsPlaying)
		{
			player.Stop();
		}
		Delete?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Formats the length as m:ss.cc, with hundredths rounded up. For example, 65432 ms gives 1
	/// minute, 5 s and ceil(43.2) = 44, shown as "1:05.44".
	/// </summary>
	void ISoundViewPlayerListener.OnPrepared(DefaultSoundViewPlayer player)
	{
		TimeSpan timespan = TimeSpan.FromMilliseconds(player.Duration);
		int minutes = (int)Math.Floor(timespan.TotalMinutes);
		int seconds = timespan.Seconds;
		int tail = (int)Math.Ceiling(timespan.Milliseconds / 10f);
		timeView.Text = $"{minutes:0}:{seconds:00}.{tail:00}";
		UpdatePlayerButton();
	}

	void ISoundViewPlayerListener.OnPause(DefaultSoundViewPlayer player)
	{
		UpdatePlayerButton();
	}

	void ISoundViewPlayerListener.OnPlay(DefaultSoundViewPlayer player)
	{
		UpdatePlayerButton();
	}

	void ISoundViewPlayerListener.OnDurationProgress(DefaultSoundViewPlayer player, long duration, long currentTimestamp)
	{
		// Passes the playback position as a fraction of the clip's length, which the waveform uses
		// to draw its progress.
		soundVisualizerView.UpdatePlayerPercent((float)currentTimestamp / duration);
	}

	void ISoundViewPlayerListener.OnComplete(DefaultSoundViewPlayer player)
	{
		// On completion the progress marker goes back to the start.
		soundVisualizerView.UpdatePlayerPercent(0);
		UpdatePlayerButton();
	}
}
