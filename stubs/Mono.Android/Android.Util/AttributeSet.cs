// Stand-in for Android.Util.IAttributeSet: the attributes of one element of a layout XML.
using Android.Runtime;

namespace Android.Util
{
	[Register("android/util/AttributeSet", DoNotGenerateAcw = true)]
	public interface IAttributeSet : IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceUri, string name);
		int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue);
		int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue);
		bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue);
		int IdAttributeResourceValue(int defaultValue);
	}

	sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly List<System.Xml.Linq.XAttribute> attributes;

		public XmlAttributeSet(System.Xml.Linq.XElement element)
		{
			attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
		}

		System.Xml.Linq.XAttribute Find(string namespaceUri, string name) =>
			attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri));

		public int AttributeCount => attributes.Count;
		public string GetAttributeName(int index) => attributes[index].Name.LocalName;
		public string GetAttributeValue(int index) => attributes[index].Value;
		public string GetAttributeValue(string namespaceUri, string name) => Find(namespaceUri, name)?.Value;

		public int GetAttributeResourceValue(string namespaceUri, string attribute, int defaultValue)
		{
			int id = Android.Content.Res.ResourceTable.Current.IdOfReference(GetAttributeValue(namespaceUri, attribute));
			return id != 0 ? id : defaultValue;
		}

		/// <summary>
		/// Only plain decimal text parses here; Android's attribute set also reads forms such as
		/// hex.
		/// </summary>
		public int GetAttributeIntValue(string namespaceUri, string attribute, int defaultValue) =>
			int.TryParse(GetAttributeValue(namespaceUri, attribute), out int v) ? v : defaultValue;

		public bool GetAttributeBooleanValue(string namespaceUri, string attribute, bool defaultValue) =>
			bool.TryParse(GetAttributeValue(namespaceUri, attribute), out bool v) ? v : defaultValue;

		public int IdAttributeResourceValue(int defaultValue) => GetAttributeResourceValue(null, "id", defaultValue);
	}
}
