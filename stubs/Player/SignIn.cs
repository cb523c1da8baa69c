// Stands in for the community sign-in service (and the stats host) that the game asks over the web, which cannot be
// had here: a small HTTP server on 127.0.0.1 that the player starts. GET /login?user=NAME&pass=PASSWORD answers
// "valid" for an account of the accounts file (STANDIN_ACCOUNTS, else accounts.txt beside the player: a name and its
// password a line) and "invalid" for any other; an unreadable accounts file gets 503. GET /stats?... answers "ok" and
// adds its query as a line to stats.txt in the data folder.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine.StandIn;

public static class SignIn
{
	static string address;

	// Starts the server on a free port once; returns its address ("http://127.0.0.1:PORT/").
	public static string Start()
	{
		if (address != null) return address;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		address = "http://127.0.0.1:" + port + "/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(address);
		listener.Start();
		new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
		return address;
	}

	static void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath, answer = "";
		try
		{
			if (path == "/login") answer = Known(context.Request.QueryString["user"], context.Request.QueryString["pass"]) ? "valid" : "invalid";
			else if (path == "/stats") { File.AppendAllText(Path.Combine(Engine.DataFolder, "stats.txt"), context.Request.Url.Query + "\n"); answer = "ok"; }
			else context.Response.StatusCode = 404;
		}
		catch (IOException) { context.Response.StatusCode = 503; }
		catch (UnauthorizedAccessException) { context.Response.StatusCode = 503; }
		byte[] body = Encoding.UTF8.GetBytes(answer);
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	static bool Known(string user, string pass)
	{
		string file = Environment.GetEnvironmentVariable("STANDIN_ACCOUNTS") ?? Path.Combine(AppContext.BaseDirectory, "accounts.txt");
		foreach (string line in File.ReadAllLines(file))
		{
			string[] f = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length == 2 && !f[0].StartsWith("#") && f[0] == user && f[1] == pass) return true;
		}
		return false;
	}
}
