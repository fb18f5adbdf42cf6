// Stand-in for the game's data server. Listens on 127.0.0.1 only, on the port it is given, and keeps
// what it is sent in the folder it is given: a POST with `content` stores it for its
// gameId+deviceCode+openId; a POST without `content` answers what is stored (empty if nothing).
// The game reaches it as its HTTP proxy: http_proxy=http://127.0.0.1:PORT.
// Usage: SaveServer PORT FOLDER
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class SaveServer
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]), args[1]).WaitForShutdown();
    }

    public static WebApplication Start(int port, string folder)
    {
        Directory.CreateDirectory(folder);
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        app.Urls.Add("http://127.0.0.1:" + port);
        app.Run(context => answer(context, folder));
        app.Start();
        Console.WriteLine("SaveServer listening on 127.0.0.1:" + port + ", data in " + folder);
        return app;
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
