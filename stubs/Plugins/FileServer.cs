// Stand-in for the game's web server (a server that can't be had here): a small HTTP file server
// on 127.0.0.1 serving a folder. It also answers requests sent to it as a proxy (an absolute URL
// in the request line), so a host named in the code reaches it through HTTP_PROXY.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class FileServer : IDisposable
{
	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	readonly string folder;

	public FileServer(string folder)
	{
		this.folder = folder;
		listener.Start();
		Task.Run(Serve);
	}

	public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"; } }

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Answer(client));
		}
	}

	void Answer(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string target = request.Length > 1 ? request[1] : "/";
			string path = Uri.IsWellFormedUriString(target, UriKind.Absolute) ? new Uri(target).AbsolutePath : target.Split('?')[0];
			string file = Path.Combine(folder, Uri.UnescapeDataString(path).TrimStart('/'));
			byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
			string status = File.Exists(file) ? "200 OK" : "404 Not Found";
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(body, 0, body.Length);
		}
	}

	public void Dispose() { listener.Stop(); }
}
