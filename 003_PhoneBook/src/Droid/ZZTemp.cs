// TEMPORARY placeholders so that method bodies compile while the real classes are written; each is deleted when its real class lands. The whole file goes before merging into main.
namespace PhoneBook.Droid {
 public class BaseOrderCommentCardViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder{ public BaseOrderCommentCardViewHolder(Android.Views.View v):base(v){} } public class OrderFilesView : Android.Views.View { public OrderFilesView(Android.Content.Context c):base(c){} }

 public class BaseOrderInWorkFragment : AndroidX.Fragment.App.Fragment {}
}
namespace PhoneBook.Droid { public class TodoOrderInWorkFragment : BaseOrderInWorkFragment{ public TodoOrderInWorkFragment(params object[] a){} } public class OrderCommentCardViewHolder : BaseOrderCommentCardViewHolder { public OrderCommentCardViewHolder(Android.Views.View v):base(v){} } public class OrderMarkCardViewHolder : BaseOrderCommentCardViewHolder { public OrderMarkCardViewHolder(Android.Views.View v):base(v){} } }
