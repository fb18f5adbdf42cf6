// Stand-in for the game's data server. Listens on 127.0.0.1 only, on the port it is given, and keeps
// what it is sent in the folder it is given: a POST with `content` stores it for its
// gameId+deviceCode+openId; a POST without `content` answers what is stored (empty if nothing).
// The game reaches it as its proxy: http_proxy=http://127.0.0.1:PORT. Each connection opens with a
// CONNECT, then speaks HTTPS inside it, with a certificate for the game's server name that is made on
// the first start and kept in the folder (server.pfx); the game trusts it through
// SSL_CERT_FILE=FOLDER/server.crt.
// Usage: SaveServer PORT FOLDER
using System;
using System.Buffers;
using System.IO;
using System.IO.Pipelines;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class SaveServer
{
    private const string ServerName = "www.welrarix.cn";

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]).WaitForShutdown();
    }

    public static WebApplication Start(int port, string folder)
    {
        Directory.CreateDirectory(folder);
        X509Certificate2 certificate = certificateIn(folder);
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port, listen =>
        {
            listen.Use(next => async connection =>
            {
                if (await openTunnel(connection))
                {
                    await next(connection);
                }
            });
            listen.UseHttps(certificate);
        }));
        WebApplication app = builder.Build();
        app.Run(context => answer(context, folder));
        app.Start();
        Console.WriteLine("SaveServer listening on 127.0.0.1:" + port + ", data in " + folder);
        return app;
    }

    private static X509Certificate2 certificateIn(string folder)
    {
        string file = Path.Combine(folder, "server.pfx");
        if (!File.Exists(file))
        {
            CertificateRequest request = new CertificateRequest("CN=" + ServerName, RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
            names.AddDnsName(ServerName);
            request.CertificateExtensions.Add(names.Build());
            X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            File.WriteAllBytes(file, made.Export(X509ContentType.Pfx));
            File.WriteAllText(Path.Combine(folder, "server.crt"), made.ExportCertificatePem());
        }
        return X509CertificateLoader.LoadPkcs12FromFile(file, null);
    }

    /// <summary>Reads the CONNECT request that opens the tunnel and accepts it; false if the connection ends first.</summary>
    private static async Task<bool> openTunnel(ConnectionContext connection)
    {
        PipeReader input = connection.Transport.Input;
        while (true)
        {
            ReadResult read = await input.ReadAsync();
            string head = Encoding.ASCII.GetString(read.Buffer.ToArray());
            int end = head.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (end >= 0)
            {
                input.AdvanceTo(read.Buffer.GetPosition(end + 4));
                await connection.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                return true;
            }
            input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
            if (read.IsCompleted)
            {
                return false;
            }
        }
    }

    private static async Task answer(HttpContext context, string folder)
    {
        if (!context.Request.HasFormContentType)
        {
            context.Response.StatusCode = 400;
            return;
        }
        IFormCollection form = await context.Request.ReadFormAsync();
        string key = form["gameId"] + "+" + form["deviceCode"] + "+" + form["openId"];
        string file = Path.Combine(folder, Uri.EscapeDataString(key) + ".txt");
        if (form.ContainsKey("content"))
        {
            await File.WriteAllTextAsync(file, form["content"].ToString());
            Console.WriteLine("SaveServer stored " + key);
            return;
        }
        await context.Response.WriteAsync(File.Exists(file) ? await File.ReadAllTextAsync(file) : string.Empty);
    }
}
