// Stand-in for the Unity engine: the art assets src/ handles (Sprite, Texture, Texture2D, Material, CombineInstance). The art itself is missing: the assets are blank.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture2D : Texture
	{
		int m_Width;
		int m_Height;
		Color32[] m_Pixels;

		public Texture2D() : this(0, 0, TextureFormat.RGB24, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[width * height];
		}

		// Copies the screen area into the texture at (destX, destY). Nothing is drawn here, so the screen is black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int tx = destX + x, ty = destY + y;
					if (tx >= 0 && tx < m_Width && ty >= 0 && ty < m_Height)
						m_Pixels[ty * m_Width + tx] = new Color32(0, 0, 0, 255);
				}
			}
		}

		// uploads to the graphics card in Unity; there is none here
		public void Apply()
		{
		}

		// An RGB PNG of the pixels (row 0 of the texture is the bottom row of the image).
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				raw.WriteTo(z);

			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var header = new byte[13];
			PutInt(header, 0, m_Width);
			PutInt(header, 4, m_Height);
			header[8] = 8;	// bits per channel
			header[9] = 2;	// RGB
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", packed.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			var chunk = new byte[data.Length + 12];
			PutInt(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
				chunk[4 + i] = (byte)type[i];
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFFU;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320U : crc >> 1;
			}
			PutInt(chunk, 8 + data.Length, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}
	}

	// Nothing is drawn, so the shader properties set on it change nothing.
	public class Material : Object
	{
		public void SetFloat(string name, float value) { }
		public void SetColor(string name, Color value) { }
		public void SetTexture(string name, Texture value) { }
	}

	// a mesh part to combine (only named by DragonBones' types here)
	public struct CombineInstance
	{
	}
}
