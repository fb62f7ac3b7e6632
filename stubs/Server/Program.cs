// Stands in for the organisation's server that the PhoneBook app talks to: its sign-in (login and
// password, device confirmation, the device's certificate), client messages, the phone-book REST
// API, the assignment (order) REST API and the documents GraphQL API. It answers from data it keeps
// in memory, seeded from its own seed.json, and changes that data when the app posts. It listens on
// 127.0.0.1 only: `PhoneBook.Server --urls http://127.0.0.1:5080`, or a free port when no --urls is
// given.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace PhoneBook.Server;

public static class Program
{
	public static async Task Main(string[] args)
	{
		var app = Build(args, 0);
		await app.StartAsync();
		Data(app).Listening(Address(app));
		Console.WriteLine(Address(app));
		await app.WaitForShutdownAsync();
	}

	/// <summary>
	/// Starts the server on 127.0.0.1 with the given port (0 picks a free one) and fresh seed data.
	/// </summary>
	public static async Task<WebApplication> Start(int port = 0)
	{
		var app = Build(Array.Empty<string>(), port);
		await app.StartAsync();
		Data(app).Listening(Address(app));
		return app;
	}

	/// <summary>
	/// The address the server listens on, e.g. "http://127.0.0.1:41234".
	/// </summary>
	public static string Address(WebApplication app) =>
		app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

	/// <summary>
	/// The data the running server answers from.
	/// </summary>
	public static DataStore Data(WebApplication app) => app.Services.GetRequiredService<DataStore>();

	static WebApplication Build(string[] args, int port)
	{
		var builder = WebApplication.CreateBuilder(args);
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		if (string.IsNullOrEmpty(builder.Configuration["urls"]))
		{
			builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
		}
		builder.Services.AddSingleton(DataStore.LoadSeed());
		var app = builder.Build();
		AuthApi.Map(app);
		CertApi.Map(app);
		PhonebookApi.Map(app);
		OrdersApi.Map(app);
		DocumentsApi.Map(app);
		return app;
	}
}
