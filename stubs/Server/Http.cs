// Part of the stand-in for the organisation's server (see Program.cs): reading requests and
// writing JSON answers.
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json.Linq;

namespace PhoneBook.Server;

public record Part(string Name, string FileName, string ContentType, byte[] Bytes);

static class Http
{
	public static IResult Json(JToken value, int statusCode = 200) =>
		Results.Text(value.ToString(Newtonsoft.Json.Formatting.None), "application/json", Encoding.UTF8, statusCode);

	public static IResult Error(int statusCode, string message) => Json(new JObject { ["error"] = message }, statusCode);

	/// <summary>
	/// Routes under a prefix that answer 401 to a request whose user is unknown.
	/// </summary>
	public static RouteGroupBuilder SignedGroup(WebApplication app, string prefix, DataStore store, Func<HttpContext, string> user) =>
		app.MapGroup(prefix).AddEndpointFilter(async (context, next) =>
		{
			lock (store.Lock)
			{
				if (user(context.HttpContext) == null)
				{
					return Results.Unauthorized();
				}
			}
			return await next(context);
		});

	public static async Task<JToken> ReadJson(HttpRequest request)
	{
		using var reader = new StreamReader(request.Body, Encoding.UTF8);
		var text = await reader.ReadToEndAsync();
		return string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
	}

	/// <summary>
	/// The parts of a multipart body, whatever their disposition ("form-data" or "attachment").
	/// </summary>
	public static async Task<List<Part>> ReadParts(HttpRequest request)
	{
		var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value;
		var reader = new MultipartReader(boundary, request.Body);
		var parts = new List<Part>();
		for (var section = await reader.ReadNextSectionAsync(); section != null; section = await reader.ReadNextSectionAsync())
		{
			ContentDispositionHeaderValue.TryParse(section.ContentDisposition, out var disposition);
			using var buffer = new MemoryStream();
			await section.Body.CopyToAsync(buffer);
			var fileName = disposition?.FileNameStar.Value ?? HeaderUtilities.RemoveQuotes(disposition?.FileName ?? default).Value;
			parts.Add(new Part(HeaderUtilities.RemoveQuotes(disposition?.Name ?? default).Value, Uri.UnescapeDataString(fileName ?? ""), section.ContentType, buffer.ToArray()));
		}
		return parts;
	}

	/// <summary>
	/// A stored file's bytes, or 404.
	/// </summary>
	public static IResult File(DataStore store, string id)
	{
		lock (store.Lock)
		{
			var file = store.GetFile(id);
			return file == null ? Results.NotFound() : Results.Bytes(file.Value.Bytes, file.Value.ContentType);
		}
	}

	/// <summary>
	/// The server's own address as the request reached it, e.g. "http://127.0.0.1:41234".
	/// </summary>
	public static string BaseUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}";
}
