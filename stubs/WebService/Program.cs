// Stands in for the app's back end (http://webservice.example/api/<name>.php): hosts the endpoints on 127.0.0.1,
// reads each request's form/query fields and files, hands them to the Store and writes its answer as JSON.
using System.Text.Json;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

public static class WebServiceHost
{
	static WebApplication _app;
	static WebService.Store _store;
	static string _address;
	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>Starts the service; returns the base address the app's parsers use, e.g. "http://127.0.0.1:43123/api/".</summary>
	/// <param name="storeFile">where the store is kept between starts (null: seeded anew, kept in memory only).</param>
	public static async Task<string> StartAsync(string url = "http://127.0.0.1:0", string storeFile = null)
	{
		await StopAsync();
		_store = new WebService.Store(storeFile);
		await ServeAsync(url);
		_address = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
		return _address.TrimEnd('/') + "/api/";
	}

	/// <summary>The phone's network: offline, the service is stopped (its store kept); online, it serves again on its address.</summary>
	public static async Task SetOnlineAsync(bool online)
	{
		if (!online) await StopAsync();
		else if (_app == null && _store != null) await ServeAsync(_address);
	}

	static async Task ServeAsync(string url)
	{
		var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { Args = Array.Empty<string>(), ContentRootPath = AppContext.BaseDirectory });
		builder.WebHost.UseUrls(url);
		builder.Logging.ClearProviders();
		builder.Services.AddSingleton<IHostLifetime, QuietLifetime>(); // the caller, not Ctrl+C / SIGTERM handlers, decides when it stops
		var app = builder.Build();
		var store = _store;
		app.Map("/api/{name}.php", async (HttpContext ctx, string name) =>
		{
			var req = await WebService.Req.ReadAsync(ctx);
			object answer = store.Handle(name, req);
			if (answer == null) { ctx.Response.StatusCode = 404; return; }
			ctx.Response.ContentType = "application/json; charset=utf-8";
			await ctx.Response.WriteAsync(JsonSerializer.Serialize(answer, Json));
		});
		app.MapGet("/uploads/{file}", (string file) =>
		{
			var bytes = store.File(file);
			return bytes == null ? Results.NotFound() : Results.Bytes(bytes, file.EndsWith(".png") ? "image/png" : "image/jpeg");
		});
		app.MapGet("/share/{kind}/{id:int}", (string kind, int id) =>
		{
			var title = store.ShareTitle(kind, id);
			return title == null ? Results.NotFound() : Results.Content("<html><head><title>" + System.Net.WebUtility.HtmlEncode(title) + "</title></head><body><h1>" + System.Net.WebUtility.HtmlEncode(title) + "</h1></body></html>", "text/html");
		});
		await app.StartAsync();
		_app = app;
	}

	public static async Task StopAsync()
	{
		var app = _app;
		_app = null;
		if (app != null)
		{
			await app.StopAsync();
			await app.DisposeAsync();
		}
	}
}

sealed class QuietLifetime : IHostLifetime
{
	public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;
	public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}

static class Program
{
	// dotnet run --project stubs/WebService -- --urls http://127.0.0.1:5080
	static async Task Main(string[] args)
	{
		int i = Array.IndexOf(args, "--urls");
		string url = i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://127.0.0.1:5080";
		Console.WriteLine("web service: " + await WebServiceHost.StartAsync(url) + "   (Ctrl+C stops it)");
		var stop = new TaskCompletionSource();
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.TrySetResult(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.TrySetResult();
		await stop.Task;
		await WebServiceHost.StopAsync();
	}
}

namespace WebService
{
	using System.Globalization;

	/// <summary>One request's fields (query and form, names matched without case, '_' or '-') and uploaded files.</summary>
	public sealed class Req
	{
		readonly Dictionary<string, string> _p = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		public string Base;

		public static string Key(string k) => k.Replace("_", "").Replace("-", "").ToLowerInvariant();

		public static async Task<Req> ReadAsync(HttpContext ctx)
		{
			var r = new Req { Base = ctx.Request.Scheme + "://" + ctx.Request.Host };
			foreach (var q in ctx.Request.Query) r._p[Key(q.Key)] = q.Value.ToString();
			if (ctx.Request.HasFormContentType)
			{
				var form = await ctx.Request.ReadFormAsync();
				foreach (var kv in form) r._p[Key(kv.Key)] = kv.Value.ToString();
				foreach (var file in form.Files)
				{
					using var ms = new MemoryStream();
					await file.CopyToAsync(ms);
					r.Files[Key(file.Name)] = ms.ToArray();
				}
			}
			return r;
		}

		public IEnumerable<KeyValuePair<string, string>> All => _p;
		public string S(params string[] keys)
		{
			foreach (var k in keys) if (_p.TryGetValue(Key(k), out var v)) return v;
			return null;
		}
		public int I(string k, int def = 0) => int.TryParse(S(k), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : def;
		public double D(string k) => double.TryParse(S(k)?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : double.NaN;
	}
}
