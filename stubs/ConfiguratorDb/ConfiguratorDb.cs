// Replacement for the project's online JSON database (names, prices and quote requests), run on
// this machine: an HttpListener on 127.0.0.1 that answers GET /<path> with the file under its data
// folder (404 when there is none) and stores each POST /<path>.json body as a new file under
// <path>/, answering {"name":"<id>"}. It prints each request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class ConfiguratorDb {
    /// <summary>
    /// Usage: ConfiguratorDb &lt;data folder&gt; &lt;port&gt;
    /// </summary>
    public static void Main(string[] args) {
        Start(args[0], int.Parse(args[1]));
        Console.WriteLine("ConfiguratorDb on http://127.0.0.1:" + args[1] + "/ with " + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string folder, int port) {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(async () => {
            while (listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) {
                    break;
                }
                Answer(context, folder);
            }
        });
        return listener;
    }

    private static void Answer(HttpListenerContext context, string folder) {
        HttpListenerRequest request = context.Request;
        string path = Path.Combine(folder, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/'));
        int status = 200;
        string body;
        if (request.HttpMethod == "POST") {
            string id = Guid.NewGuid().ToString("N");
            string directory = Path.ChangeExtension(path, null);
            Directory.CreateDirectory(directory);
            using (StreamReader reader = new StreamReader(request.InputStream)) {
                File.WriteAllText(Path.Combine(directory, id + ".json"), reader.ReadToEnd());
            }
            body = "{\"name\":\"" + id + "\"}";
        }
        else if (File.Exists(path)) {
            body = File.ReadAllText(path);
        }
        else {
            status = 404;
            body = "{\"error\":\"Not found\"}";
        }
        Console.WriteLine("ConfiguratorDb: " + request.HttpMethod + " " + request.Url.AbsolutePath + " " + status);
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
