// Starts the app on the stand-in device as Android would (its [Application], then its MainLauncher
// activity), prints the screen, then reads a person's commands, one a line:
//   screen            the current activity, its fragments and its windows' views
//   tap ID            tap the view with that id
//   type ID TEXT      type TEXT into the text field with that id
//   item ID N         tap item N (from 0) of the list with that id
//   back              the back key
//   quit
// Options: --device DIR (the folder that holds the device's files), --server URL (the server the
// app talks to).
using System.Reflection;
using Android.Host;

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
Console.Write(device.Screen());

string line;
while ((line = Console.ReadLine()) != null) {
	var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	try {
		switch (words[0]) {
			case "screen":
				break;
			case "tap" when words.Length == 2:
				device.Tap(words[1]);
				break;
			case "type" when words.Length == 3:
				device.Type(words[1], words[2]);
				break;
			case "item" when words.Length == 3 && int.TryParse(words[2], out int index):
				device.Item(words[1], index);
				break;
			case "back":
				device.Back();
				break;
			case "quit":
				return 0;
			default:
				Console.WriteLine("commands: screen, tap ID, type ID TEXT, item ID N, back, quit");
				continue;
		}
		Console.Write(device.Screen());
	} catch (ArgumentException e) {
		Console.WriteLine(e.Message);
	} catch (Exception e) {
		Console.WriteLine("FATAL EXCEPTION: " + e);
	}
}
return 0;
