// Starts the app on the stand-in device as Android would (its [Application], then its MainLauncher
// activity), prints the screen, then reads a person's commands, one a line:
//   screen            the current activity, its fragments and its windows' views; the status bar's
//                     notifications and what the app last handed to another app
//   tap ID            tap the view with that id (or, lacking one, with that text or hint, in quotes
//                     to keep spaces: tap "  Добавить файл"; or an image by @name; or its class
//                     name); ID#N: the Nth of the views so named (tap Контроль#2, tap ImageButton#1)
//   type ID TEXT      type TEXT into the text field with that id
//   action ID         the keyboard's action key on the text field (its editor action)
//   item ID N         tap item N (from 0) of the list with that id
//   drag ID N         hold the view (a list item's handle) and drag its item to item N (from 0)
//   pull ID           pull the list down to refresh it
//   slide ID N        move the slider's thumb to N
//   day ID yyyy-MM-dd tap that day in the calendar
//   pick PATH         the next file or folder pick returns PATH (a file or folder of this machine)
//   camera FILE       the camera sees the picture in FILE (netpbm P6)
//   finger            a finger on the biometric sensor
//   open URL          another app opens the link
//   push [TITLE BODY] K=V ... a push message with that data arrives (K="V W" keeps spaces);
//                     a title and body first (in quotes to keep spaces): its notification part
//   notification N    tap notification N (from 0) of the status bar
//   back              the back key
//   quit
// Options: --device DIR (the folder that holds the device's files), --server URL (a running
// stubs/Server: the app's base address, and the server a login looks itself up on).
using System.Reflection;
using Android.Host;
using PhoneBook.Core;
using Utility;

string deviceFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PhoneBook", "device");
string server = null;
for (int i = 0; i + 1 < args.Length; i += 2) {
	if (args[i] == "--device")
		deviceFolder = args[i + 1];
	else if (args[i] == "--server")
		server = args[i + 1];
}

Device device;
try {
	device = Device.Start(Assembly.Load("PhoneBook"), deviceFolder);
} catch (Exception e) {
	Console.WriteLine("FATAL EXCEPTION: " + e);
	return 1;
}
if (server != null) {
	DataManager.Instance.SetMainBaseAddress(server);
	File.WriteAllText(Path.Combine(StorageHelper.GetPersonalPath(), "obtenor_servers"), server);
}
Console.Write(device.Screen());

// The device's main thread runs here: while no command is waiting, it runs what the app posted
// (replies from the network come back to it), as a phone's main thread would.
var lines = new System.Collections.Concurrent.BlockingCollection<string>();
new Thread(() => {
	string read;
	while ((read = Console.ReadLine()) != null)
		lines.Add(read);
	lines.CompleteAdding();
}) { IsBackground = true }.Start();

while (!lines.IsCompleted) {
	if (!lines.TryTake(out string line, 50)) {
		try {
			device.RunUntilIdle();
		} catch (Exception e) {
			Console.WriteLine("FATAL EXCEPTION: " + e);
		}
		continue;
	}
	string command = line.Trim(), rest = "";
	if (command.IndexOf(' ') is int space and > 0)
		(command, rest) = (command[..space], command[space..].Trim());
	// The last word, and the name before it (item ID N, slide ID N, day ID yyyy-MM-dd).
	int last = rest.LastIndexOf(' ');
	string name = last > 0 ? Unquote(rest[..last].Trim()) : null, value = rest[(last + 1)..];
	if (command.Length == 0)
		continue;
	try {
		switch (command) {
			case "screen":
				break;
			case "tap" when rest.Length > 0:
				device.Tap(Unquote(rest));
				break;
			case "type" when rest.Length > 0:
				var (field, text) = First(rest);
				device.Type(field, Unquote(text));
				break;
			case "action" when rest.Length > 0:
				device.Action(Unquote(rest));
				break;
			case "item" when name != null && int.TryParse(value, out int index):
				device.Item(name, index);
				break;
			case "drag" when name != null && int.TryParse(value, out int to):
				device.Drag(name, to);
				break;
			case "pull" when rest.Length > 0:
				device.Pull(Unquote(rest));
				break;
			case "slide" when name != null && int.TryParse(value, out int progress):
				device.Slide(name, progress);
				break;
			case "day" when name != null && DateTime.TryParseExact(value, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out DateTime day):
				device.Day(name, day);
				break;
			case "pick" when rest.Length > 0:
				device.PickNext(Unquote(rest));
				break;
			case "camera" when rest.Length > 0:
				device.Camera.Show(Unquote(rest));
				device.RunUntilIdle();
				break;
			case "finger":
				device.Finger();
				break;
			case "open" when rest.Length > 0:
				if (!device.Open(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(rest)).AddCategory(Android.Content.Intent.CategoryBrowsable)))
					Console.WriteLine("No activity of the app opens " + rest);
				device.RunUntilIdle();
				break;
			case "push" when rest.Length > 0:
				// A first word that is no K=V: the notification's title, then its body.
				var (title, afterTitle) = First(rest);
				var (body, pairs) = First(afterTitle);
				var notification = title.Contains('=') ? null : new Firebase.Messaging.RemoteMessage.Notification(title, body);
				var data = System.Text.RegularExpressions.Regex.Matches(notification == null ? rest : pairs, "([^\\s=]+)=(\"[^\"]*\"|\\S*)").ToDictionary(m => m.Groups[1].Value, m => Unquote(m.Groups[2].Value));
				Firebase.Messaging.FirebaseMessaging.Send(device.Application, new Firebase.Messaging.RemoteMessage("server", data, notification));
				device.RunUntilIdle();
				break;
			case "notification" when int.TryParse(rest, out int number):
				device.TapNotification(number);
				break;
			case "back":
				device.Back();
				break;
			case "quit":
				return 0;
			default:
				Console.WriteLine("commands: screen, tap ID, type ID TEXT, action ID, item ID N, pull ID, slide ID N, day ID yyyy-MM-dd, pick PATH, camera FILE, finger, open URL, push [TITLE BODY] K=V ..., notification N, back, quit");
				continue;
		}
		Console.Write(device.Screen());
	} catch (ArgumentException e) when (e.GetType() == typeof(ArgumentException)) {
		Console.WriteLine(e.Message);
	} catch (Exception e) {
		Console.WriteLine("FATAL EXCEPTION: " + e);
	}
}
return 0;

// A text in quotes without them, with what follows the closing quote ("  Добавить файл"#2); other text as it is.
static string Unquote(string text) =>
	text.StartsWith('"') && text.IndexOf('"', 1) is int close and > 0 ? text[1..close] + text[(close + 1)..] : text;

// The first argument (a word, or a text in quotes with what follows the closing quote) and the rest.
static (string first, string rest) First(string text)
{
	int close = text.StartsWith('"') ? text.IndexOf('"', 1) : 0;
	int end = text.IndexOf(' ', Math.Max(close, 0));
	return end < 0 ? (Unquote(text), "") : (Unquote(text[..end]), text[(end + 1)..].TrimStart());
}
