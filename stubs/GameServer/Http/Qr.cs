// Stand-in for the QR picture service the game names (api.k780.com, "app=qr.get"): GET /qr/?data=…&size=… answers a
// PNG of the QR code of `data` (error correction `level`, `size` pixels a module), made with the QRCoder package.
using System.Net;
using QRCoder;

namespace GameServer.Http;

public static class Qr
{
	public static void Serve(HttpListenerRequest req, HttpListenerResponse res)
	{
		string data = req.QueryString["data"];
		if (req.QueryString["app"] != "qr.get" || string.IsNullOrEmpty(data))
		{
			res.StatusCode = 404;
			return;
		}
		QRCodeGenerator.ECCLevel level;
		if (!Enum.TryParse(req.QueryString["level"], out level)) level = QRCodeGenerator.ECCLevel.L;
		int size;
		if (!int.TryParse(req.QueryString["size"], out size) || size < 1 || size > 20) size = 8;
		using (var generator = new QRCodeGenerator())
		using (QRCodeData code = generator.CreateQrCode(data, level))
		{
			byte[] png = new PngByteQRCode(code).GetGraphic(size);
			res.ContentType = "image/png";
			res.ContentLength64 = png.Length;
			res.OutputStream.Write(png, 0, png.Length);
		}
	}
}
