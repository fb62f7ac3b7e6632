// TEMPORARY placeholders so that method bodies compile while the real classes are written; each is deleted when its real class lands. The whole file goes before merging into main.
namespace PhoneBook.Droid {
 public class DatePeriodPickerViewHolder{} public class FileData{}
 public class OrderSearchHistoryAdapter{} public class TabView: Android.Views.View { public TabView(Android.Content.Context c):base(c){} } public class TabSwitcher : Android.Views.View { public TabSwitcher(Android.Content.Context c):base(c){} public TabSwitcher(Android.Content.Context c, Android.Util.IAttributeSet a):base(c){} public TabSwitcher(Android.Content.Context c, Android.Util.IAttributeSet a,int x):base(c){} public TabSwitcher(Android.Content.Context c, Android.Util.IAttributeSet a,int x,int y):base(c){} public TabSwitcher(System.IntPtr p, Android.Runtime.JniHandleOwnership o):base(p,o){} protected virtual TabView CreateTabView()=>null; }
}
namespace PhoneBook.Droid.Ui.Views { class X{} }
namespace Utility.Helpers { class X{} }
