// Stand-in for the game's web service (https://gamecenter.example/gc/<method>): answers the methods
// the client posts from what was posted before, kept in memory, and serves uploaded photos with GET.
// Replies are the game's own response classes written by Serialization. Run it with
// `dotnet run --project stubs/GameServer -- <port>`; tests call Start(0) and Stop in-process.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public sealed partial class GameServer
{
    private static readonly MethodInfo sToBytes = typeof(Serialization).GetMethod("ToByteArray");
    private static readonly byte[] sHeadEnd = Encoding.ASCII.GetBytes("\r\n\r\n");

    private readonly HttpListener mListener = new HttpListener();
    private readonly object mLock = new object();

    public int Port { get; private set; }

    public static void Main(string[] args)
    {
        GameServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
        Console.WriteLine("Game web service stand-in on http://127.0.0.1:" + server.Port + "/gc/");
        Thread.Sleep(Timeout.Infinite);
    }

    // Listens on 127.0.0.1; port 0 takes a free port (see Port).
    public static GameServer Start(int port)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        GameServer server = new GameServer();
        server.Port = port;
        server.mListener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.mListener.Start();
        Task.Run(server.Listen);
        return server;
    }

    public void Stop()
    {
        mListener.Close();
    }

    private async Task Listen()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await mListener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(context));
        }
    }

    // 404 for an unknown method or photo, 500 for a request that cannot be read.
    private void Answer(HttpListenerContext context)
    {
        try
        {
            string path = context.Request.Url.AbsolutePath;
            string name = path.StartsWith("/gc/") ? path.Substring(4) : string.Empty;
            byte[] reply = null;
            if (context.Request.HttpMethod == "GET" && name.StartsWith("photo/"))
            {
                lock (mLock)
                {
                    mPhotos.TryGetValue(name.Substring(6), out reply);
                }
            }
            else if (context.Request.HttpMethod == "POST" && mMethods.ContainsKey(name))
            {
                reply = Reply(name, ReadForm(context.Request));
            }
            context.Response.StatusCode = reply == null ? 404 : 200;
            if (reply != null)
            {
                context.Response.OutputStream.Write(reply, 0, reply.Length);
            }
        }
        catch (Exception)
        {
            context.Response.StatusCode = 500;
        }
        context.Response.Close();
    }

    // The method's own response class (userInitialise -> UserInitialiseResponse), the failure's
    // WebError id in it when the handler throws.
    private byte[] Reply(string name, Call call)
    {
        Type type = typeof(WebResponse).Assembly.GetType(char.ToUpperInvariant(name[0]) + name.Substring(1) + "Response");
        WebResponse response;
        lock (mLock)
        {
            try
            {
                if (!sWithoutToken.Contains(name))
                {
                    call.Caller = SignedIn(call["securityToken"]);
                    call.Token = call["securityToken"];
                }
                response = mMethods[name](call);
                response.SecurityToken = call.Token ?? NewToken(null);
            }
            catch (Exception e)
            {
                response = (WebResponse)Activator.CreateInstance(type);
                response.ErrorId = (int)(e is WebFault ? ((WebFault)e).Id : WebError.Unknown);
                response.ErrorMessage = e.Message;
            }
        }
        return (byte[])sToBytes.MakeGenericMethod(type).Invoke(null, new object[] { response });
    }

    // Fields of an urlencoded or multipart/form-data POST; parts sent with a file name are kept as bytes.
    private static Call ReadForm(HttpListenerRequest request)
    {
        Call call = new Call();
        call.BaseUrl = "http://" + request.Url.Authority + "/gc/";
        MemoryStream stream = new MemoryStream();
        request.InputStream.CopyTo(stream);
        byte[] body = stream.ToArray();
        string type = request.ContentType ?? string.Empty;
        if (!type.StartsWith("multipart/form-data"))
        {
            NameValueCollection form = HttpUtility.ParseQueryString(Encoding.ASCII.GetString(body));
            foreach (string key in form.AllKeys.Where(k => k != null))
            {
                call.Fields[key] = form[key];
            }
            return call;
        }
        byte[] marker = Encoding.ASCII.GetBytes("--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"'));
        int at = IndexOf(body, marker, 0);
        while (at >= 0)
        {
            int headStart = at + marker.Length + 2;
            int next = IndexOf(body, marker, headStart);
            if (next < 0)
            {
                break;
            }
            int dataStart = IndexOf(body, sHeadEnd, headStart) + sHeadEnd.Length;
            string head = Encoding.UTF8.GetString(body, headStart, dataStart - headStart);
            byte[] data = body[dataStart..(next - 2)];
            string field = Regex.Match(head, "name=\"([^\"]*)\"").Groups[1].Value;
            if (head.Contains("filename="))
            {
                call.Files[field] = data;
            }
            else
            {
                call.Fields[field] = Encoding.UTF8.GetString(data);
            }
            at = next;
        }
        return call;
    }

    private static int IndexOf(byte[] data, byte[] part, int from)
    {
        int i = data.AsSpan(from).IndexOf(part);
        return i < 0 ? -1 : i + from;
    }

    // One request: its fields and files, the signed-in caller and the token the reply carries.
    private sealed class Call
    {
        public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public string BaseUrl;
        public Account Caller;
        public string Token;

        public string this[string name]
        {
            get { return Fields.TryGetValue(name, out string value) && value.Length > 0 ? value : null; }
        }
    }

    public sealed class WebFault : Exception
    {
        public readonly WebError Id;

        public WebFault(WebError id, string message) : base(message)
        {
            Id = id;
        }
    }
}
