// Stand-in for Android.Net.Uri: an immutable URI reference, parsed from its text.
using Android.Runtime;

namespace Android.Net
{
	[Register("android/net/Uri", DoNotGenerateAcw = true)]
	public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		public static readonly Uri Empty = new Uri("");

		readonly string text;

		Uri(string text)
		{
			this.text = text ?? "";
			int colon = this.text.IndexOf(':');
			int slash = this.text.IndexOf('/');
			Scheme = colon > 0 && (slash < 0 || colon < slash) ? this.text.Substring(0, colon) : null;
			string rest = Scheme == null ? this.text : this.text.Substring(colon + 1);
			int hash = rest.IndexOf('#');
			if (hash >= 0) {
				Fragment = System.Uri.UnescapeDataString(rest.Substring(hash + 1));
				rest = rest.Substring(0, hash);
			}
			int question = rest.IndexOf('?');
			if (question >= 0) {
				// Query keeps its escapes in this stub, unlike Android's Query, which is decoded
				// as Path and Fragment are.
				Query = rest.Substring(question + 1);
				rest = rest.Substring(0, question);
			}
			if (rest.StartsWith("//")) {
				int end = rest.IndexOf('/', 2);
				Authority = end < 0 ? rest.Substring(2) : rest.Substring(2, end - 2);
				rest = end < 0 ? "" : rest.Substring(end);
			}
			Path = System.Uri.UnescapeDataString(rest);
		}

		/// <summary>
		/// A null string gives the empty URI in this stub, while Android's Parse throws
		/// NullPointerException.
		/// </summary>
		public static Uri Parse(string uriString) => new Uri(uriString);

		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

		public string Scheme { get; }
		public string Authority { get; }
		public string Path { get; }
		public string Query { get; }
		public string Fragment { get; }

		/// <summary>
		/// Relative URIs, and absolute ones whose part after the scheme starts with '/', as "mont://host".
		/// </summary>
		public bool IsHierarchical => Scheme == null || text.Substring(Scheme.Length + 1).StartsWith("/");

		public string Host
		{
			get {
				if (Authority == null)
					return null;
				string host = Authority.Substring(Authority.IndexOf('@') + 1);
				int colon = host.LastIndexOf(':');
				return colon >= 0 ? host.Substring(0, colon) : host;
			}
		}

		public int Port
		{
			get {
				string authority = Authority ?? "";
				int colon = authority.LastIndexOf(':');
				return colon >= 0 && int.TryParse(authority.Substring(colon + 1), out int port) ? port : -1;
			}
		}

		public IList<string> PathSegments => (Path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);

		public string LastPathSegment => PathSegments.LastOrDefault();

		public string GetQueryParameter(string key) =>
			(Query ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2))
				.Where(p => System.Uri.UnescapeDataString(p[0]) == key)
				.Select(p => p.Length > 1 ? System.Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "")
				.FirstOrDefault();

		public ICollection<string> QueryParameterNames =>
			(Query ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => System.Uri.UnescapeDataString(p.Split('=', 2)[0])).Distinct().ToList();

		public override string ToString() => text;

		public override bool Equals(object obj) => obj is Uri other && other.text == text;

		public override int GetHashCode() => text.GetHashCode();
	}
}
