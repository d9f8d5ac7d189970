// Stand-in for the live-feed web server that Evvofen.ObvoRa.LiveFeed.LiveDataFeed talks to (the server
// is not in this code). A plain relay: each JSON body POSTed to /livefeed/<kind> is sent on to every
// client of the hub /livefeed/signalr/<kind>hub through the method "<Kind>MessageReceived".
// Start: dotnet LiveFeedServer.dll --urls http://127.0.0.1:PORT
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
builder.Services.AddSignalR();
var app = builder.Build();

// kind in the URL -> name of the client method the hub invokes
var kinds = new Dictionary<string, string>
{
    ["ambient"] = "AmbientMessageReceived",
    ["announcement"] = "AnnouncementMessageReceived",
    ["device"] = "DeviceMessageReceived",
    ["fault"] = "FaultMessageReceived",
    ["lifeline"] = "LifelineMessageReceived",
    ["meter"] = "MeterMessageReceived",
    ["montest"] = "MonTestMessageReceived",
    ["scheduledtone"] = "ScheduledToneMessageReceived",
    ["eventactivity"] = "EventActivityMessageReceived",
};

app.MapHub<AmbientHub>("/livefeed/signalr/ambienthub");
app.MapHub<AnnouncementHub>("/livefeed/signalr/announcementhub");
app.MapHub<DeviceHub>("/livefeed/signalr/devicehub");
app.MapHub<FaultHub>("/livefeed/signalr/faulthub");
app.MapHub<LifelineHub>("/livefeed/signalr/lifelinehub");
app.MapHub<MeterHub>("/livefeed/signalr/meterhub");
app.MapHub<MonTestHub>("/livefeed/signalr/montesthub");
app.MapHub<ScheduledToneHub>("/livefeed/signalr/scheduledtonehub");
app.MapHub<EventActivityHub>("/livefeed/signalr/eventactivityhub");

app.MapPost("/livefeed/{kind}", async (string kind, JsonElement body, IServiceProvider services) =>
{
    if (!kinds.TryGetValue(kind, out var method))
        return Results.NotFound();
    IHubClients clients = kind switch
    {
        "ambient" => services.GetRequiredService<IHubContext<AmbientHub>>().Clients,
        "announcement" => services.GetRequiredService<IHubContext<AnnouncementHub>>().Clients,
        "device" => services.GetRequiredService<IHubContext<DeviceHub>>().Clients,
        "fault" => services.GetRequiredService<IHubContext<FaultHub>>().Clients,
        "lifeline" => services.GetRequiredService<IHubContext<LifelineHub>>().Clients,
        "meter" => services.GetRequiredService<IHubContext<MeterHub>>().Clients,
        "montest" => services.GetRequiredService<IHubContext<MonTestHub>>().Clients,
        "scheduledtone" => services.GetRequiredService<IHubContext<ScheduledToneHub>>().Clients,
        _ => services.GetRequiredService<IHubContext<EventActivityHub>>().Clients,
    };
    await clients.All.SendAsync(method, body);
    return Results.Ok();
});

// Tells the test the server is up.
app.MapGet("/livefeed/ready", () => "ready");

app.Run();

class AmbientHub : Hub { }
class AnnouncementHub : Hub { }
class DeviceHub : Hub { }
class FaultHub : Hub { }
class LifelineHub : Hub { }
class MeterHub : Hub { }
class MonTestHub : Hub { }
class ScheduledToneHub : Hub { }
class EventActivityHub : Hub { }
