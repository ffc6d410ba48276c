// Stand-in for the game's server: a small HTTP/1.1 host on a TcpListener bound to 127.0.0.1 (proxy-style and origin-form request URIs, Content-Length or chunked bodies, keep-alive). Plain stand-in: an in-memory account per UID; not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class HttpRequest
	{
		public string Method, Target, Version, Host, Path, Query;
		public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public byte[] Body = new byte[0];
		public string Header(string name) { string v; return Headers.TryGetValue(name, out v) ? v : null; }
	}

	public class HttpResponse
	{
		public int Status = 200;
		public string ContentType = "application/octet-stream";
		public byte[] Body = new byte[0];

		public static HttpResponse Bytes(byte[] body, string contentType) { return new HttpResponse { Body = body, ContentType = contentType }; }
		public static HttpResponse Text(int status, string text, string contentType = "text/plain; charset=utf-8")
		{
			return new HttpResponse { Status = status, Body = Encoding.UTF8.GetBytes(text), ContentType = contentType };
		}
	}

	class BadRequestException : Exception { public BadRequestException(string m) : base(m) { } }

	/// <summary>Accepts connections on a background thread and serves each on its own thread, one request after another (keep-alive).</summary>
	public class HttpHost
	{
		const int MaxLine = 16 * 1024, MaxHeaders = 200, MaxBody = 32 * 1024 * 1024;
		readonly TcpListener m_listener;
		readonly Func<HttpRequest, HttpResponse> m_handler;
		readonly List<TcpClient> m_clients = new List<TcpClient>();
		volatile bool m_stopped;
		public readonly int Port;

		public HttpHost(int port, Func<HttpRequest, HttpResponse> handler)
		{
			m_handler = handler;
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
		}

		public void Stop()
		{
			m_stopped = true;
			try { m_listener.Stop(); } catch (SocketException) { }
			lock (m_clients)
			{
				foreach (TcpClient c in m_clients) { try { c.Close(); } catch (Exception) { } }
				m_clients.Clear();
			}
		}

		void AcceptLoop()
		{
			while (!m_stopped)
			{
				TcpClient client;
				try { client = m_listener.AcceptTcpClient(); }
				catch (Exception) { if (m_stopped) return; continue; }
				lock (m_clients) m_clients.Add(client);
				new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer connection" }.Start();
			}
		}

		void Serve(TcpClient client)
		{
			try
			{
				client.NoDelay = true;
				client.ReceiveTimeout = 60000;
				NetworkStream net = client.GetStream();
				BufferedStream input = new BufferedStream(net);
				while (!m_stopped)
				{
					HttpRequest req;
					try { req = ReadRequest(input, net); }
					catch (BadRequestException e) { Write(net, HttpResponse.Text(400, e.Message), true, false); break; }
					if (req == null) break;
					if (req.Method == "CONNECT") { Write(net, HttpResponse.Text(405, "CONNECT is not served here"), true, false); break; }
					HttpResponse resp;
					try { resp = m_handler(req) ?? HttpResponse.Text(404, "not found"); }
					catch (Exception e) { resp = HttpResponse.Text(500, e.GetType().Name + ": " + e.Message); }
					string conn = req.Header("Connection") ?? req.Header("Proxy-Connection") ?? string.Empty;
					bool close = conn.IndexOf("close", StringComparison.OrdinalIgnoreCase) >= 0
						|| (req.Version == "HTTP/1.0" && conn.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) < 0);
					Write(net, resp, close, req.Method == "HEAD");
					if (close) break;
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (SocketException) { }
			finally
			{
				lock (m_clients) m_clients.Remove(client);
				try { client.Close(); } catch (Exception) { }
			}
		}

		/// <summary>Null at a clean end of the connection before a request line.</summary>
		static HttpRequest ReadRequest(Stream input, Stream output)
		{
			string line = ReadLine(input);
			while (line != null && line.Length == 0) line = ReadLine(input);	// stray CRLF between requests
			if (line == null) return null;
			string[] parts = line.Split(' ');
			if (parts.Length != 3 || !parts[2].StartsWith("HTTP/", StringComparison.Ordinal)) throw new BadRequestException("bad request line");
			HttpRequest req = new HttpRequest { Method = parts[0].ToUpperInvariant(), Target = parts[1], Version = parts[2] };
			for (int n = 0; ; n++)
			{
				string h = ReadLine(input);
				if (h == null) throw new IOException("connection closed in headers");
				if (h.Length == 0) break;
				if (n >= MaxHeaders) throw new BadRequestException("too many headers");
				int colon = h.IndexOf(':');
				if (colon <= 0) throw new BadRequestException("bad header line");
				string name = h.Substring(0, colon).Trim(), value = h.Substring(colon + 1).Trim();
				string old;
				req.Headers[name] = req.Headers.TryGetValue(name, out old) ? old + ", " + value : value;
			}
			SplitTarget(req);
			if (string.Equals(req.Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
			{
				byte[] cont = Encoding.ASCII.GetBytes(req.Version + " 100 Continue\r\n\r\n");
				output.Write(cont, 0, cont.Length);
				output.Flush();
			}
			string te = req.Header("Transfer-Encoding");
			if (te != null && te.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0) req.Body = ReadChunked(input);
			else if (req.Header("Content-Length") != null)
			{
				long length;
				if (!long.TryParse(req.Header("Content-Length"), out length) || length < 0 || length > MaxBody) throw new BadRequestException("bad Content-Length");
				req.Body = ReadExactly(input, (int)length);
			}
			return req;
		}

		/// <summary>Absolute form (through a proxy: http://host/path?query) or origin form (/path?query).</summary>
		static void SplitTarget(HttpRequest req)
		{
			string target = req.Target;
			Uri uri;
			if ((target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				&& Uri.TryCreate(target, UriKind.Absolute, out uri))
			{
				req.Host = uri.Authority;
				req.Path = Uri.UnescapeDataString(uri.AbsolutePath);
				req.Query = uri.Query.TrimStart('?');
				return;
			}
			req.Host = req.Header("Host") ?? string.Empty;
			int q = target.IndexOf('?');
			req.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
			req.Query = q < 0 ? string.Empty : target.Substring(q + 1);
		}

		static byte[] ReadChunked(Stream input)
		{
			MemoryStream body = new MemoryStream();
			while (true)
			{
				string line = ReadLine(input);
				if (line == null) throw new IOException("connection closed in chunked body");
				int semi = line.IndexOf(';');
				int size;
				if (!int.TryParse(semi < 0 ? line.Trim() : line.Substring(0, semi).Trim(), System.Globalization.NumberStyles.HexNumber, null, out size) || size < 0)
					throw new BadRequestException("bad chunk size");
				if (size == 0) break;
				if (body.Length + size > MaxBody) throw new BadRequestException("body too large");
				byte[] chunk = ReadExactly(input, size);
				body.Write(chunk, 0, chunk.Length);
				ReadLine(input);
			}
			while (!string.IsNullOrEmpty(ReadLine(input))) { }
			return body.ToArray();
		}

		static byte[] ReadExactly(Stream input, int length)
		{
			byte[] buffer = new byte[length];
			int read = 0;
			while (read < length)
			{
				int n = input.Read(buffer, read, length - read);
				if (n <= 0) throw new IOException("connection closed in body");
				read += n;
			}
			return buffer;
		}

		/// <summary>One line without its CRLF (or LF); null at end of stream before any byte.</summary>
		static string ReadLine(Stream input)
		{
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				int b = input.ReadByte();
				if (b < 0) { if (sb.Length == 0) return null; break; }
				if (b == '\n') break;
				if (sb.Length >= MaxLine) throw new BadRequestException("line too long");
				sb.Append((char)b);
			}
			if (sb.Length > 0 && sb[sb.Length - 1] == '\r') sb.Length--;
			return sb.ToString();
		}

		static void Write(Stream output, HttpResponse resp, bool close, bool headOnly)
		{
			StringBuilder h = new StringBuilder();
			h.Append("HTTP/1.1 ").Append(resp.Status).Append(' ').Append(Reason(resp.Status)).Append("\r\n");
			h.Append("Content-Type: ").Append(resp.ContentType).Append("\r\n");
			h.Append("Content-Length: ").Append(resp.Body.Length).Append("\r\n");
			h.Append("Connection: ").Append(close ? "close" : "keep-alive").Append("\r\n\r\n");
			byte[] head = Encoding.ASCII.GetBytes(h.ToString());
			output.Write(head, 0, head.Length);
			if (!headOnly) output.Write(resp.Body, 0, resp.Body.Length);
			output.Flush();
		}

		static string Reason(int status)
		{
			switch (status)
			{
				case 200: return "OK";
				case 400: return "Bad Request";
				case 404: return "Not Found";
				case 405: return "Method Not Allowed";
				default: return status >= 500 ? "Internal Server Error" : "Status";
			}
		}
	}
}
