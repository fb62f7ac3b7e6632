// Stand-in for java.util.Enumeration: its managed peer (IEnumeration and its invoker) and its
// Java side, an enumeration over a list of Java-side values.
using Android.Runtime;
using Java.Interop;

namespace Java.Util
{
	[Register("java/util/Enumeration", "", "Java.Util.IEnumerationInvoker")]
	public interface IEnumeration : IJavaObject
	{
		bool HasMoreElements { get; }
		Java.Lang.Object NextElement();
	}

	[Register("java/util/Enumeration", DoNotGenerateAcw = true)]
	internal class IEnumerationInvoker : Java.Lang.Object, IEnumeration
	{
		static readonly JniPeerMembers _members = new XAPeerMembers("java/util/Enumeration", typeof(IEnumerationInvoker));

		public IEnumerationInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public override JniPeerMembers JniPeerMembers => _members;

		public unsafe bool HasMoreElements => _members.InstanceMethods.InvokeAbstractBooleanMethod("hasMoreElements.()Z", this, null);

		public unsafe Java.Lang.Object NextElement() =>
			GetObject<Java.Lang.Object>(_members.InstanceMethods.InvokeAbstractObjectMethod("nextElement.()Ljava/lang/Object;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
	}

	/// <summary>The Java side of an enumeration: it hands out the items of a list in order.</summary>
	[JavaClass("java/util/Enumeration")]
	public class JavaEnumeration
	{
		readonly IEnumerator<object> items;
		bool more;

		public JavaEnumeration(IEnumerable<object> items)
		{
			this.items = items.ToList().GetEnumerator();
			more = this.items.MoveNext();
		}

		[JavaMember("hasMoreElements.()Z")]
		public bool HasMoreElements() => more;

		[JavaMember("nextElement.()Ljava/lang/Object;")]
		public object NextElement()
		{
			if (!more)
				throw new InvalidOperationException("No more elements.");
			var item = items.Current;
			more = items.MoveNext();
			return item;
		}
	}
}
