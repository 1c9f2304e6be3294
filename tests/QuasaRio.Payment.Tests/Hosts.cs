/*
 * Starts the StandIn bank host and then the example host, each on a loopback port chosen by
 * FreeUrl. xUnit shares them as one collection fixture with every test class in the "hosts"
 * collection. The order matters: the StandIn URL must be known before the example is built,
 * because ExampleVariant passes it in and WECHAT_TENPAY_ENDPOINT is set to it first. Post is the
 * raw JSON POST that Call, Pay and Gateway build on. Received searches the example's NoticeLog for
 * what its notice handlers got.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using BankStandIn;
using BankStandInApp = BankStandIn.StandIn;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuasaRio.Payment.Example;
using QuasaRio.Payment.Gateway.Models.Payment;
using Xunit;

namespace QuasaRio.Payment.Tests;

/// <summary>
/// The bank stand-in and the example host, started once on free loopback ports.
/// </summary>
public class Hosts : IAsyncLifetime
{
    /// <summary>
    /// The ABC merchant and key are the defaults for Gateway, so tests pass the WeChat pair only
    /// when they want that channel.
    /// </summary>
    public const string AbcMerchant = "M100001", AbcKey = "8f2c1e7a9b3d4f6051a2c3e4d5f60718";
    public const string WeChatMerchant = "M100002", WeChatKey = "3a9d7c5e1f0b2468ace13579bdf02468";

    public WebApplication StandIn { get; private set; }
    public WebApplication Example { get; private set; }
    public string StandInUrl { get; private set; }
    public string ExampleUrl { get; private set; }
    public HttpClient Http { get; } = new();
    /// <summary>
    /// Resolved from the StandIn's services on each access, so tests see its live order store.
    /// </summary>
    public Store Bank => StandIn.Services.GetRequiredService<Store>();
    public NoticeLog Notices => Example.Services.GetRequiredService<NoticeLog>();

    public async Task InitializeAsync()
    {
        StandInUrl = FreeUrl();
        StandIn = BankStandInApp.Build(["--urls", StandInUrl, "--Logging:LogLevel:Default=Warning"]);
        await StandIn.StartAsync();
        // Environment variables are process-wide. Setting this before the example is built lets
        // the example's WeChat calls reach the StandIn.
        Environment.SetEnvironmentVariable("WECHAT_TENPAY_ENDPOINT", StandInUrl);
        ExampleUrl = FreeUrl();
        Example = ExampleVariant("--urls", ExampleUrl);
        await Example.StartAsync();
    }

    public async Task DisposeAsync()
    {
        // Stops the hosts in reverse order of starting.
        await Example.StopAsync();
        await StandIn.StopAsync();
    }

    /// <summary>
    /// The example as its Program builds it, pointed at this stand-in, with extra settings.
    /// </summary>
    public WebApplication ExampleVariant(params string[] args) => ExampleHost.Build(
        ["--StandInUrl", StandInUrl, "--QuasaRioPay:ApiUrl", ExampleUrl, "--Logging:LogLevel:Default=Warning", .. args]);

    /// <summary>
    /// A copy of stubs/keys in which one file holds another file's content.
    /// </summary>
    public static string KeysWith(string file, string contentOf)
    {
        // Locates stubs/keys from the StandIn and copies it into a fresh temp directory, so the
        // shared keys are never changed.
        string source = BankStandInApp.FindUp("stubs/keys"), dir = Directory.CreateTempSubdirectory("keys").FullName;
        foreach (var path in Directory.GetFiles(source)) File.Copy(path, Path.Combine(dir, Path.GetFileName(path)));
        // Overwrites file with the content of contentOf. For example, icbc_bank.pub can be given
        // the merchant's public key so that ICBC reply signatures fail to verify.
        File.Copy(Path.Combine(source, contentOf), Path.Combine(dir, file), true);
        return dir;
    }

    public static string FreeUrl()
    {
        // Port 0 makes the OS pick a free port. The listener is stopped again so the host that is
        // built next can bind to it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return $"http://127.0.0.1:{port}";
    }

    public async Task<(HttpStatusCode Status, string Body)> Post(string url, string body = "")
    {
        // Always sends a JSON content type, even with the default empty body.
        using var response = await Http.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json"));
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// POST /call/{interface}/{method} of the example.
    /// </summary>
    public async Task<JObject> Call(string path, object argument) =>
        JObject.Parse((await Post($"{ExampleUrl}/call/{path}", JsonConvert.SerializeObject(argument))).Body);

    /// <summary>
    /// POST /pay/{orderNo} of the stand-in.
    /// </summary>
    public async Task<JObject> Pay(string orderNo, string query = "") =>
        JObject.Parse((await Post($"{StandInUrl}/pay/{orderNo}{query}")).Body);

    /// <summary>
    /// A signed, encrypted request to a gateway path; returns the reply and its decrypted business data.
    /// </summary>
    public async Task<(PublicParameter Reply, JObject Data)> Gateway(string path, object data, string merchantNo = AbcMerchant, string key = AbcKey, Action<PublicParameter> change = null)
    {
        var request = PublicParameter.CreateResult(merchantNo, key, data);
        // Lets a test corrupt the signed request, such as its Sign, before it is posted.
        change?.Invoke(request);
        // The whole reply body is read as a PublicParameter, so even error replies must come back
        // as envelopes.
        var reply = JsonConvert.DeserializeObject<PublicParameter>((await Post(ExampleUrl + path, JsonConvert.SerializeObject(request))).Body);
        return (reply, reply.GetBusinessData<JObject>(key));
    }

    /// <summary>
    /// Filters by notice kind, then by type, and returns the latest notice that matches, or null
    /// when none does.
    /// </summary>
    public T Received<T>(string kind, Func<T, bool> match) =>
        Notices.Received.Where(n => n.Kind == kind).Select(n => n.Notice).OfType<T>().LastOrDefault(match);
}

/// <summary>
/// Binds the name "hosts" to one shared Hosts instance. Test classes in the same xUnit collection
/// do not run in parallel with each other.
/// </summary>
[CollectionDefinition("hosts")]
public class HostsCollection : ICollectionFixture<Hosts>
{
}
