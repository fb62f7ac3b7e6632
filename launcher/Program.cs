// Starts the app on the stand-in device as Android would (its [Application], then its MainLauncher
// activity), prints the screen, then reads a person's commands, one a line:
//   screen            the current activity, its fragments and its windows' views
//   tap ID            tap the view with that id (or, lacking one, with that text, or an image by @name)
//   type ID TEXT      type TEXT into the text field with that id
//   item ID N         tap item N (from 0) of the list with that id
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
	var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	try {
		switch (words[0]) {
			case "screen":
				break;
			case "tap" when words.Length >= 2:
				device.Tap(string.Join(' ', words.Skip(1)));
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
