// Stands in for the app's content server: answers the app's posted forms from DIR/data.json and serves DIR/files/.
// Start: dotnet run --project stubs/server -- --urls http://127.0.0.1:PORT --data DIR
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
var dir = Path.GetFullPath(app.Configuration["data"] ?? throw new ArgumentException("usage: --urls http://127.0.0.1:PORT --data DIR"));
var jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var turns = new Dictionary<string, int>(); // deviceid -> messages served so far
string[] versionFields = ["enabled", "randomrate", "messagetime", "url", "nowversion", "StartM", "Minfo", "StartA", "Aname"];
string[] indexFields = ["dex", "name", "hash", "loadkind", "mcontent", "ignor", "search", "icopath"];
string[] armFields = ["index", "name", "version", "noticeid", "path", "movpath", "iflocation", "location"];
string[] messageFields = ["content", "link", "showtime", "havelink", "havepic", "piclink", "ifstay", "lasttime", "armtable", "armindex"];

if (Directory.Exists(Path.Combine(dir, "files")))
	app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(dir, "files")), RequestPath = "/files", ServeUnknownFileTypes = true });
app.UseRouting(); // after the files, so the catch-all POST route does not claim their GETs

app.MapPost("/{**path}", async (HttpRequest req) =>
{
	var form = req.HasFormContentType ? await req.ReadFormAsync() : FormCollection.Empty;
	string F(string key) => form[key].ToString();
	if (F("action") == "custompost")
	{
		File.AppendAllText(Path.Combine(dir, "posts.txt"), F("content") + "\n");
		return Results.Text("ok");
	}
	var data = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "data.json")))!;
	JsonNode? reply = F("action") switch
	{
		"getversion" => data["apps"]?[F("name")] is JsonObject a ? Pick(a, versionFields) : null,
		"getindexpath" => IndexPath(data, F("index"), F("name"), F("enter")),
		"getarmpath" => Arms(data["arms"]?[F("tablename")], F("indexID")) is { Count: > 0 } arms ? new JsonArray([.. arms]) : null,
		"getmessage" => Message(data["messages"] as JsonArray, F("index"), F("deviceid")),
		_ => null
	};
	// "{base}" anywhere in the data becomes this server's own address, e.g. http://127.0.0.1:PORT/
	return Results.Text(reply == null ? "0" : reply.ToJsonString(jsonOptions).Replace("{base}", $"{req.Scheme}://{req.Host}/"));
});

app.MapGet("/{**path}", () => Results.NotFound());

app.Run();

// Every reply value is a string: texts as they are, true/false as "1"/"0", numbers and JSON objects as their JSON text.
static string S(JsonNode? n) => n switch
{
	null => "",
	JsonValue v when v.GetValueKind() == JsonValueKind.String => v.GetValue<string>(),
	JsonValue v when v.GetValueKind() == JsonValueKind.True => "1",
	JsonValue v when v.GetValueKind() == JsonValueKind.False => "0",
	_ => n.ToJsonString()
};

static JsonObject Pick(JsonObject o, string[] fields)
{
	var r = new JsonObject();
	foreach (var f in fields) r[f] = S(o[f]);
	return r;
}

// The arms of an arm table whose index is in the comma-separated list, in the list's order.
List<JsonObject> Arms(JsonNode? table, string indexes) =>
	indexes.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
		.SelectMany(i => (table as JsonArray ?? []).OfType<JsonObject>().Where(a => S(a["index"]) == i))
		.Select(a => Pick(a, armFields)).ToList();

JsonObject? IndexPath(JsonNode data, string table, string name, string enter)
{
	var indexes = (data["indexes"]?[table] as JsonArray ?? []).OfType<JsonObject>().ToList();
	var dex = indexes.FirstOrDefault(i => S(i[enter == "2" ? "hash" : "name"]) == name);
	if (dex == null) return null;
	// An index table takes its arms from the arm table named in "armtables", else from "arm".
	var armTable = data["arms"]?[data["armtables"]?[table] is JsonNode t ? S(t) : "arm"];
	var reply = new JsonObject { ["mdex"] = Pick(dex, indexFields) };
	var n = 0;
	foreach (var arm in Arms(armTable, S(dex["mcontent"]))) reply[(n++).ToString()] = arm;
	var linked = (dex["links"] as JsonArray ?? []).Select(l => indexes.FirstOrDefault(i => S(i["name"]) == S(l))).OfType<JsonObject>().ToList();
	reply["linkindexes"] = new JsonArray([.. linked.Select(i => Pick(i, indexFields))]);
	reply["linkarms"] = new JsonArray([.. linked.SelectMany(i => Arms(armTable, S(i["mcontent"]))).DistinctBy(a => S(a["index"]))]);
	return reply;
}

// Index "0": the next message in turn for this device (round and round); otherwise message number index (from 1).
JsonObject? Message(JsonArray? list, string index, string device)
{
	if (list == null || list.Count == 0) return null;
	int n;
	if (index == "0")
		lock (turns) { n = turns.GetValueOrDefault(device); turns[device] = n + 1; }
	else if (!int.TryParse(index, out n) || n-- < 1 || n >= list.Count) return null;
	return list[n % list.Count] is JsonObject m ? Pick(m, messageFields) : null;
}
