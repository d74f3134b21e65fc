// Stand-in for the game's CDN (HttpLoader.domainUrl): GET /cdn/<path> answers the file
// src/Resources/<path> byte for byte (a file's own byte-order mark included); a missing file is 404.
using System.Net;

namespace GameServer.Http;

public sealed class Cdn
{
	readonly string root;

	public Cdn(string resourcesDir)
	{
		root = resourcesDir == null ? null : Path.GetFullPath(resourcesDir) + Path.DirectorySeparatorChar;
	}

	public void Serve(string relative, HttpListenerResponse res)
	{
		string file = root == null ? null : Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(relative)));
		if (file == null || !file.StartsWith(root, StringComparison.Ordinal) || !File.Exists(file))
		{
			res.StatusCode = 404;
			return;
		}
		var bytes = File.ReadAllBytes(file);
		res.ContentType = ContentType(Path.GetExtension(file));
		res.ContentLength64 = bytes.Length;
		res.OutputStream.Write(bytes, 0, bytes.Length);
	}

	static string ContentType(string ext)
	{
		switch (ext.ToLowerInvariant())
		{
			case ".xml": return "text/xml";
			case ".txt": return "text/plain; charset=utf-8";
			case ".png": return "image/png";
			case ".jpg": return "image/jpeg";
			default: return "application/octet-stream";
		}
	}
}
