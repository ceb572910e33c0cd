// Stand-in for the game's web server, for its in-app receipt verification: a plain server stand-in on this
// machine (HTTP on the loopback address that ServerConstants.SERVER_URL names) that refuses every
// verification. It answers each form post with {"status":"Failure","message":...,"sku":<the receipt's
// productId>}. The host starts it (Scenes.RegisterAll, which the tests run too).
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class GameWebServer
{
    static HttpListener listener;

    /// <summary>Starts listening at the url if it is on this machine and nothing of this run listens there yet;
    /// if another program holds the port already, that one answers.</summary>
    public static void StartIfLocal(string url)
    {
        var uri = new Uri(url);
        if (listener != null || !uri.IsLoopback) return;
        listener = new HttpListener();
        listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
        try { listener.Start(); }
        catch (HttpListenerException) { return; }
        Task.Run(Serve);
    }

    static async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context = await listener.GetContextAsync();
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string receipt = HttpUtility.ParseQueryString(body)["jsonData"];
            string sku = receipt == null ? "" : (string)JObject.Parse(receipt)["productId"];
            string answer = JsonConvert.SerializeObject(new { status = "Failure", message = "Receipt refused", sku });
            using (var writer = new StreamWriter(context.Response.OutputStream)) writer.Write(answer);
        }
    }
}
