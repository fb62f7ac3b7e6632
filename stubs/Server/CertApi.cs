// Part of the stand-in for the organisation's server (see Program.cs): the certificate step of the
// sign-in. A device signed in gets its certificate request signed by the server's own CA.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace PhoneBook.Server;

static class CertApi
{
	const string signatureAlgorithm = "SHA256WITHECDSA";

	/// <summary>
	/// The certificate entry of the sign-in reply: its URLs name the device they serve.
	/// </summary>
	public static JObject Entry(HttpRequest request, int device)
	{
		var url = $"{Http.BaseUrl(request)}/cert/{device}";
		return new JObject
		{
			["key"] = "auth",
			["host"] = request.Host.Value,
			["getConfigUrl"] = url + "/config",
			["generateUrl"] = url + "/generate",
			["prolongUri"] = url + "/generate",
			["checkUri"] = url + "/check",
			["revokeUri"] = url + "/revoke"
		};
	}

	public static void Map(WebApplication app)
	{
		var store = Program.Data(app);
		var ca = new CertificateAuthority();
		var issued = new Dictionary<int, Org.BouncyCastle.X509.X509Certificate>();

		// The subject the device's request is to name: the user and the organisation.
		app.MapGet("/cert/{device:int}/config", (int device) =>
		{
			lock (store.Lock)
			{
				var person = store.Person(store.DeviceUser(device));
				if (person == null)
				{
					return Results.NotFound();
				}
				return Http.Json(new JObject
				{
					["config"] = new JObject
					{
						["C"] = "RU",
						["O"] = store.Organization((string)person["dep_id"])?["name"],
						["CN"] = person["fio"],
						["emailAddress"] = person["email"]
					}
				});
			}
		});

		// The request in PEM, as the body; the answer is the certificate in PEM.
		app.MapPost("/cert/{device:int}/generate", async (HttpRequest request, int device) =>
		{
			var pem = await new StreamReader(request.Body).ReadToEndAsync();
			lock (store.Lock)
			{
				if (store.DeviceUser(device) == null)
				{
					return Results.NotFound();
				}
				if (new PemReader(new StringReader(pem)).ReadObject() is not Pkcs10CertificationRequest csr || !csr.Verify())
				{
					return Http.Error(400, "Неверный запрос на сертификат");
				}
				var certificate = ca.Issue(csr, device, (int?)store.Account(store.DeviceUser(device))?["certificateDays"] ?? 365);
				issued[device] = certificate;
				store.RevokedDevices.Remove(device);
				var writer = new StringWriter();
				new PemWriter(writer).WriteObject(certificate);
				return Results.Text(writer.ToString(), "application/x-pem-file");
			}
		});

		app.MapGet("/cert/{device:int}/check", (int device) =>
		{
			lock (store.Lock)
			{
				return issued.ContainsKey(device) && store.DeviceUser(device) != null ? Http.Json(new JObject { ["status"] = true }) : Results.NotFound();
			}
		});

		// The organisation revokes a user's certificates (a person does it by hand, see README): the
		// user's devices are answered 495 on documents requests until they get a new certificate.
		app.MapPost("/cert/revoke", async (HttpRequest request) =>
		{
			var login = (string)(await Http.ReadJson(request))["login"];
			lock (store.Lock)
			{
				var account = store["accounts"].OfType<JObject>().FirstOrDefault(x => (string)x["login"] == login);
				if (account == null)
				{
					return Results.NotFound();
				}
				store.RevokedDevices.UnionWith(issued.Keys.Where(x => store.DeviceUser(x) == (string)account["userId"]));
				return Http.Json(new JObject { ["status"] = true });
			}
		});

		// Revoking ends the device's sign-in; the app takes 495 as done.
		app.MapGet("/cert/{device:int}/revoke", (int device) =>
		{
			lock (store.Lock)
			{
				issued.Remove(device);
				store.DropDevice(device);
				return Results.StatusCode(495);
			}
		});
	}

	/// <summary>
	/// A CA made at start: an EC key and its self-signed certificate.
	/// </summary>
	class CertificateAuthority
	{
		readonly AsymmetricCipherKeyPair key;
		readonly Org.BouncyCastle.X509.X509Certificate certificate;

		public CertificateAuthority()
		{
			var generator = new ECKeyPairGenerator();
			generator.Init(new ECKeyGenerationParameters(Org.BouncyCastle.Asn1.Sec.SecObjectIdentifiers.SecP256r1, new SecureRandom()));
			key = generator.GenerateKeyPair();
			var name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=PhoneBook server stand-in CA");
			certificate = Build(name, key.Public, 1);
		}

		Org.BouncyCastle.X509.X509Certificate Build(Org.BouncyCastle.Asn1.X509.X509Name subject, AsymmetricKeyParameter publicKey, long serial, int days = 365)
		{
			var generator = new X509V3CertificateGenerator();
			generator.SetSerialNumber(BigInteger.ValueOf(serial));
			generator.SetIssuerDN(certificate?.SubjectDN ?? subject);
			generator.SetSubjectDN(subject);
			generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
			generator.SetNotAfter(DateTime.UtcNow.AddDays(days));
			generator.SetPublicKey(publicKey);
			return generator.Generate(new Asn1SignatureFactory(signatureAlgorithm, key.Private));
		}

		/// <summary>
		/// The device's certificate, valid for the days its account's certificates are given.
		/// </summary>
		public Org.BouncyCastle.X509.X509Certificate Issue(Pkcs10CertificationRequest csr, int device, int days) =>
			Build(csr.GetCertificationRequestInfo().Subject, csr.GetPublicKey(), 1000 + device, days);
	}
}
