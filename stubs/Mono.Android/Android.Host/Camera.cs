// The stand-in device's camera: it sees nothing until a picture is put in front of it
// (Show); each bound image analysis then gets that picture as a YUV_420_888 frame, a running preview
// as a preview frame, and a photo taken is that picture.
using Android.Graphics;
using AndroidX.Camera.Core;

namespace Android.Host
{
	public sealed class Camera
	{
		readonly List<UseCase> bound = new();

		/// <summary>The picture in front of the lens; null while the camera sees nothing.</summary>
		public Bitmap Picture { get; private set; }

		/// <summary>Raised for each picture shown: a preview that runs (the barcode scanner's) takes it as a frame.</summary>
		public event Action<Bitmap> PreviewFrame;

		/// <summary>Puts a picture in front of the lens: every bound analysis and running preview gets it as a frame.</summary>
		public void Show(Bitmap picture)
		{
			Picture = picture;
			PreviewFrame?.Invoke(picture);
			foreach (var analysis in bound.OfType<ImageAnalysis>().ToList())
				analysis.Deliver(picture);
		}

		/// <summary>Puts a picture file in front of the lens (netpbm P6, the stand-in's own picture format).</summary>
		public void Show(string file) =>
			Show((File.Exists(file) ? Netpbm.Read(file) : null) ?? throw new ArgumentException($"{file} is not a netpbm (P6) picture."));

		internal void Bind(UseCase useCase)
		{
			if (!bound.Contains(useCase))
				bound.Add(useCase);
		}

		internal void Unbind(UseCase useCase) => bound.Remove(useCase);

		internal bool IsBound(UseCase useCase) => bound.Contains(useCase);

		internal void UnbindAll() => bound.Clear();
	}
}
