// Stand-in for the measurements web API that src/Program.cs calls: one account, measurements read from a JSON file.
#:sdk Microsoft.NET.Sdk.Web
#:property PublishAot=false
using System.Text;
using System.Text.Json.Nodes;

var app = WebApplication.Create(args);
var config = app.Configuration;
app.MapGet("/api/v1/measurements", (HttpRequest request, int take, int skip) =>
{
    if (request.Headers.Authorization != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(config["User"] + ":" + config["Password"])))
        return Results.Json(new { Message = "Authorization is missing or does not match." }, statusCode: 401);
    var measurements = JsonNode.Parse(File.ReadAllText(config["Data"] ?? "measurements.json"))!.AsArray();
    return Results.Json(new { Data = measurements.Skip(skip).Take(take), Total = measurements.Count, Message = "OK" });
});
app.Run();
