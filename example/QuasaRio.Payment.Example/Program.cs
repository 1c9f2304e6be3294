/*
 * Builds the example web host. Settings come from appsettings.json in the output folder and key
 * material from the KeysDir folder through KeyFiles. Every bank client is pointed at the one base
 * address read from configuration: ABC, ICBC, NingBo, and WeChat through an environment variable.
 * All services and options are registered before Build, and the library middlewares are added
 * after it. Two endpoints are mapped by hand: the NingBo notice, and /call, which uses reflection
 * to invoke any method of a registered interface from the payment library.
 */
using System.Reflection;
using Newtonsoft.Json;
using QuasaRio.Payment.ABCPay;
using QuasaRio.Payment.Gateway;
using QuasaRio.Payment.ICBCPay;
using QuasaRio.Payment.NingBoPay;
using QuasaRio.Payment.NingBoPay.Authentication;
using QuasaRio.Payment.NingBoPay.Models;
using QuasaRio.Payment.QuasaRioPay;

namespace QuasaRio.Payment.Example;

/// <summary>
/// 示例宿主：注册全部支付服务与中间件，设置来自 appsettings.json
/// </summary>
public static class ExampleHost
{
    /// <summary>
    /// Build returns the configured app without starting it; Main only adds Run.
    /// </summary>
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        // ContentRootPath is the build output folder, so appsettings.json is found there whatever
        // the working directory is.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var config = builder.Configuration;
        // KeyFiles resolves the folder immediately, so a missing KeysDir folder stops startup with
        // DirectoryNotFoundException.
        var keys = new KeyFiles(config["KeysDir"]);
        string standIn = config["StandInUrl"];
        // 微信支付客户端的地址同样指向替身
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WECHAT_TENPAY_ENDPOINT")))
            Environment.SetEnvironmentVariable("WECHAT_TENPAY_ENDPOINT", standIn);

        builder.Services.AddSingleton(keys);
        builder.Services.AddSingleton<NoticeLog>();
        builder.Services.AddDistributedMemoryCache();

        builder.Services.AddPaymentGateway<GatewayService>(op =>
        {
            op.PaymentPath = config["Gateway:PaymentPath"];
            op.QueryOrderPath = config["Gateway:QueryOrderPath"];
            op.PaymentNoticePath = config["Gateway:PaymentNoticePath"];
            op.SubsidyPath = config["Gateway:SubsidyPath"];
            // SiteBaseUrl falls back to an empty string, while a missing path setting stays null.
            op.SiteBaseUrl = config["Gateway:SiteBaseUrl"] ?? "";
        });
        builder.Services.AddQuasaRioPayment<QuasaRioService>(op =>
        {
            op.ApiUrl = config["QuasaRioPay:ApiUrl"];
            op.DefaultMerchantNo = config["QuasaRioPay:DefaultMerchantNo"];
            op.DefaultMerchantKey = config["QuasaRioPay:DefaultMerchantKey"];
            op.PaymentNoticePath = config["QuasaRioPay:PaymentNoticePath"];
        });

        // One delegate configures all four ABC registrations, so they share settings. Each time it
        // runs, FillABC reads the key files again.
        Action<ABCPayOptions> abc = op => keys.FillABC(op, config, standIn);
        builder.Services.AddABCPayment(abc).AddABCPaymentNotice<AbcPaymentNotice>(config["ABC:PaymentNoticePath"]);
        builder.Services.AddABCMerchant(abc).AddABCMerchantNotice<AbcMerchantNotice>(config["ABC:MerchantNoticePath"]);
        builder.Services.AddABCRefund(abc);
        builder.Services.AddABCTransfer(abc);

        // Shared by the three ICBC registrations; the keys are read from files each time the
        // delegate runs.
        Action<ICBCOptions> icbc = op =>
        {
            op.BaseUrl = standIn;
            op.AppID = config["ICBC:AppID"];
            op.PrivateKey = keys.Read("icbc_merchant.key");
            op.ICBCPublicKey = keys.Read("icbc_bank.pub");
        };
        builder.Services.AddICBCPayment(icbc).AddICBCPaymentNotice<IcbcPaymentNotice>(config["ICBC:PaymentNoticePath"]);
        builder.Services.AddICBCMerchant(icbc);
        builder.Services.AddICBCRefund(icbc).AddICBCRefundNotice<IcbcRefundNotice>(config["ICBC:RefundNoticePath"]);

        builder.Services.AddNingBoPayment(op =>
        {
            // TrimEnd ensures exactly one slash before ningbo/, whether or not the configured base
            // ends in a slash.
            op.BaseUrl = standIn.TrimEnd('/') + "/ningbo/";
            op.AppKey = config["NingBo:AppKey"];
            op.PrivateKey = keys.Read("ningbo_merchant.key");
            op.PublicKey = keys.Read("ningbo_bank.pub");
        });

        // The Use calls need the built app, so they must follow Build, and every service
        // registration must come before it.
        var app = builder.Build();
        app.UsePaymentGateway();
        app.UseQuasaRioPayment();
        app.UseABCNotice();
        app.UseICBCNotice();

        // 宁波银行通知：解密通知内容并返回加密的处理结果
        app.MapPost(config["NingBo:NoticePath"], (CommonEntity entity, ICommonRequest request, NoticeLog log) =>
        {
            try
            {
                log.Add("NingBoNotice", request.GetNoticeContent(entity));
                return Results.Text(request.CreateNoticeResult(true).ToString(), "application/json");
            }
            catch (Exception e)
            {
                log.Add("NingBoNotice", e.Message);
                return Results.Text(request.CreateNoticeResult(false, e.Message).ToString(), "application/json");
            }
        });
        app.MapPost("/call/{name}/{method}", Call);
        return app;
    }

    /// <summary>
    /// POST /call/{接口}/{方法}：请求体绑定到方法的第一个参数，其余参数取自查询字符串，
    /// 泛型参数按 ?T=&amp;R= 的类名解析，返回结果的 JSON
    /// </summary>
    private static async Task<IResult> Call(string name, string method, HttpContext context)
    {
        // Only interfaces in the assembly that defines PaymentExpand are reachable. They are
        // matched by case-sensitive simple name, and the first match wins if two namespaces use
        // the same name.
        var library = typeof(PaymentExpand).Assembly;
        var type = library.GetTypes().FirstOrDefault(t => t.IsInterface && t.Name == name);
        // The service is resolved from the request scope, so an interface without a registration
        // gets the same 404 as an unknown name.
        var service = type == null ? null : context.RequestServices.GetService(type);
        // GetMethod matches the exact method name and throws AmbiguousMatchException for an
        // overloaded name. That happens before the try below.
        var info = type?.GetMethod(method);
        if (service == null || info == null)
            return Results.NotFound(new { error = $"未找到 {name}.{method}" });
        if (info.IsGenericMethodDefinition)
        {
            // Each generic parameter is looked up in the query string by its own name, for example
            // T=SomeType. The name must resolve to a type in the same assembly that satisfies all
            // of the parameter's type constraints. Any parameter without a match gives 400.
            var arguments = info.GetGenericArguments().Select(a => library.GetTypes().FirstOrDefault(t => t.Name == context.Request.Query[a.Name]
                && a.GetGenericParameterConstraints().All(c => c.IsAssignableFrom(t)))).ToArray();
            if (arguments.Contains(null))
                return Results.BadRequest(new { error = "泛型参数类型无效" });
            info = info.MakeGenericMethod(arguments);
        }
        string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
        var parameters = info.GetParameters();
        // The first parameter is deserialized with System.Text.Json default options, so property
        // names must match case, and an empty body throws before the try. The other parameters
        // come from the query through Convert.ChangeType. A missing query value with no declared
        // default yields DBNull.Value, which makes Invoke throw and ends in the 500 reply.
        var values = parameters.Select((p, i) => i == 0 ? System.Text.Json.JsonSerializer.Deserialize(body, p.ParameterType)
            : context.Request.Query.ContainsKey(p.Name) ? Convert.ChangeType(context.Request.Query[p.Name].ToString(), p.ParameterType) : p.DefaultValue).ToArray();
        try
        {
            // Reflection wraps exceptions thrown by the method in TargetInvocationException. The
            // catch unwraps one level to report the real exception type and message.
            object result = info.Invoke(service, values);
            // Awaiting first brings a faulted task's exception into the catch and lets the Result
            // of a Task<T> be read without blocking.
            if (result is Task task)
            {
                await task;
                result = task.GetType().GetProperty("Result")?.GetValue(task);
            }
            // 计算属性在数据不全时会抛出异常，跳过这些属性，其余照常输出
            return Results.Text(JsonConvert.SerializeObject(result, new JsonSerializerSettings { Error = (_, e) => e.ErrorContext.Handled = true }), "application/json");
        }
        catch (Exception e)
        {
            var error = e is TargetInvocationException { InnerException: not null } ? e.InnerException : e;
            return Results.Json(new { error = $"{error.GetType().Name}: {error.Message}" }, statusCode: 500);
        }
    }
}

/// <summary>
/// 测试密钥文件（stubs/keys）
/// </summary>
public class KeyFiles
{
    private readonly string dir;

    public KeyFiles(string dir)
    {
        // A rooted path is used as given, without checking that it exists; a relative path is
        // resolved by FindUp.
        this.dir = Path.IsPathRooted(dir) ? dir : FindUp(dir);
    }

    /// <summary>
    /// Reads the file on every call and trims surrounding whitespace, so a trailing newline in a
    /// key file is dropped. A missing file throws FileNotFoundException.
    /// </summary>
    public string Read(string name) => File.ReadAllText(Path.Combine(dir, name)).Trim();

    /// <summary>
    /// The order of steps matters. BaseUrl is set before Bind, so an ABC:BaseUrl setting overrides
    /// it. The three key fields are set after Bind, so the file contents win over any configured
    /// values.
    /// </summary>
    public void FillABC(ABCPayOptions op, IConfiguration config, string standIn)
    {
        op.BaseUrl = standIn;
        config.GetSection("ABC").Bind(op);
        op.FilePrivateKey = Read("abc_merchant.p12");
        op.FilePrivateKeyPassword = Read("abc_merchant.p12.password");
        op.ABCFilePublicKey = Read("abc_bank.cer");
    }

    /// <summary>
    /// Walks from each start folder up to the root and returns the first folder that contains the
    /// relative path. The base directory's chain is searched fully before the current directory's.
    /// For stubs/keys and a base of /app/bin/Debug, it checks /app/bin/Debug/stubs/keys, then
    /// /app/bin/stubs/keys, then /app/stubs/keys, and so on up.
    /// </summary>
    private static string FindUp(string relative)
    {
        foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, relative)))
                    return Path.Combine(d.FullName, relative);
        throw new DirectoryNotFoundException(relative);
    }
}
