// Stands in for the organisation's server that the PhoneBook app talks to: its sign-in (login and
// password, device confirmation, the device's certificate), client messages, the phone-book REST
// API, the assignment (order) REST API and the documents GraphQL API. It answers from data it keeps
// in memory, seeded from its own seed.json, and changes that data when the app posts. It listens on
// 127.0.0.1 only: `PhoneBook.Server --urls http://127.0.0.1:5080`, or a free port when no --urls is
// given.
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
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
	public static string Address(WebApplication app) => Addresses(app).First(x => x.StartsWith("http:"));

	/// <summary>
	/// The address of its TLS listener (a certificate of its own), where a device checks that it can
	/// make a secure connection: e.g. "https://127.0.0.1:41235".
	/// </summary>
	public static string SecureAddress(WebApplication app) => Addresses(app).First(x => x.StartsWith("https:"));

	static ICollection<string> Addresses(WebApplication app) =>
		app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;

	/// <summary>
	/// The data the running server answers from.
	/// </summary>
	public static DataStore Data(WebApplication app) => app.Services.GetRequiredService<DataStore>();

	static WebApplication Build(string[] args, int port)
	{
		var builder = WebApplication.CreateBuilder(args);
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		var urls = builder.Configuration["urls"];
		builder.WebHost.UseUrls((string.IsNullOrEmpty(urls) ? $"http://127.0.0.1:{port}" : urls) + ";https://127.0.0.1:0");
		builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureHttpsDefaults(https => https.ServerCertificate = SelfSigned()));
		builder.Services.AddSingleton(DataStore.LoadSeed());
		var app = builder.Build();
		AuthApi.Map(app);
		CertApi.Map(app);
		PhonebookApi.Map(app);
		OrdersApi.Map(app);
		DocumentsApi.Map(app);
		return app;
	}

	static X509Certificate2 SelfSigned()
	{
		using var key = RSA.Create(2048);
		using var certificate = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
			.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
		return X509CertificateLoader.LoadPkcs12(certificate.Export(X509ContentType.Pfx), null);
	}
}
