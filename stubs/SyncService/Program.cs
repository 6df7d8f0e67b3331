// A stand-in for the sync service that the library calls: it keeps what is imported in memory, per project_id.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

var projects = new Dictionary<String, JsonObject>();
var app = WebApplication.Create(args);

app.MapPost("/import", (JsonObject data) =>
{
    lock (projects)
    {
        var id = (String)data["project_id"];
        if (!projects.TryGetValue(id, out var stored))
        {
            projects[id] = stored = new JsonObject { ["project_id"] = id };
        }
        foreach (var name in new[] { "categories", "relations", "systems", "system_types" })
        {
            if (data[name] is JsonArray items)
            {
                if (stored[name] is not JsonArray list)
                {
                    stored[name] = list = new JsonArray();
                }
                foreach (var item in items)
                {
                    list.Add(item.DeepClone());
                }
            }
        }
        return Results.Text(stored.ToJsonString(), "application/json");
    }
});

app.MapPost("/query", (JsonObject query) =>
{
    JsonObject answer;
    lock (projects)
    {
        var id = (String)query["project_id"];
        answer = projects.TryGetValue(id, out var stored) ? stored.DeepClone().AsObject() : new JsonObject { ["project_id"] = id };
    }
    if (query["element_ids"] is JsonArray ids && answer["categories"] is JsonArray categories)
    {
        var wanted = ids.Select(x => (String)x).ToHashSet();
        foreach (var category in categories)
        {
            if (category["Elements"] is JsonArray elements)
            {
                foreach (var element in elements.ToArray())
                {
                    if (!wanted.Contains((String)element["id"]))
                    {
                        elements.Remove(element);
                    }
                }
            }
        }
    }
    return Results.Text(answer.ToJsonString(), "application/json");
});

app.MapPost("/upload", async (HttpRequest request) =>
{
    var body = await new StreamReader(request.Body).ReadToEndAsync();
    return Results.Json(new { id = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(body))), size = body.Length });
});

app.Run();
