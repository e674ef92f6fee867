// Stand-in for the engine (UnityEngine): textures with a size only (blank pixels), PNG writing and reading of the size, WebCamTexture with a back and a front camera.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int mEngineWidth;
		internal int mEngineHeight;

		public virtual int width { get { return mEngineWidth; } }
		public virtual int height { get { return mEngineHeight; } }
	}

	public sealed class Texture2D : Texture
	{
		private static uint[] mCrcTable;

		public Texture2D(int width, int height)
		{
			mEngineWidth = width;
			mEngineHeight = height;
		}

		// nothing is drawn, so there are no pixels to read or apply
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		#region PNG

		// a real PNG (8-bit RGBA) of the texture's size with blank pixels
		public byte[] EncodeToPNG()
		{
			int w = mEngineWidth;
			int h = mEngineHeight;

			byte[] compressed;
			using (MemoryStream raw = new MemoryStream())
			{
				using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
				{
					byte[] row = new byte[1 + w * 4];
					for (int y = 0; y < h; ++y) zlib.Write(row, 0, row.Length);
				}
				compressed = raw.ToArray();
			}

			byte[] header = new byte[13];
			WriteInt(header, 0, w);
			WriteInt(header, 4, h);
			header[8] = 8;
			header[9] = 6;

			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				WriteChunk(png, "IHDR", header);
				WriteChunk(png, "IDAT", compressed);
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		// takes the size from the PNG header
		public bool LoadImage(byte[] data)
		{
			// Returns true for any data and reads only the width and height at offsets 16 and 20,
			// and data shorter than 24 bytes throws; Unity also loads the pixels and returns false
			// for data it cannot decode.
			mEngineWidth = ReadInt(data, 16);
			mEngineHeight = ReadInt(data, 20);
			return true;
		}

		private static void WriteChunk(Stream pStream, string pType, byte[] pData)
		{
			byte[] length = new byte[4];
			WriteInt(length, 0, pData.Length);
			byte[] typeAndData = new byte[4 + pData.Length];
			for (int i = 0; i < 4; ++i) typeAndData[i] = (byte)pType[i];
			System.Array.Copy(pData, 0, typeAndData, 4, pData.Length);
			byte[] crc = new byte[4];
			WriteInt(crc, 0, (int)Crc32(typeAndData));
			pStream.Write(length, 0, 4);
			pStream.Write(typeAndData, 0, typeAndData.Length);
			pStream.Write(crc, 0, 4);
		}

		private static uint Crc32(byte[] pData)
		{
			if (mCrcTable == null)
			{
				mCrcTable = new uint[256];
				for (uint n = 0; n < 256; ++n)
				{
					uint c = n;
					for (int k = 0; k < 8; ++k) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					mCrcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in pData) crc = mCrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}

		private static void WriteInt(byte[] pBuffer, int pOffset, int pValue)
		{
			pBuffer[pOffset] = (byte)(pValue >> 24);
			pBuffer[pOffset + 1] = (byte)(pValue >> 16);
			pBuffer[pOffset + 2] = (byte)(pValue >> 8);
			pBuffer[pOffset + 3] = (byte)pValue;
		}

		private static int ReadInt(byte[] pBuffer, int pOffset)
		{
			return (pBuffer[pOffset] << 24) | (pBuffer[pOffset + 1] << 16) | (pBuffer[pOffset + 2] << 8) | pBuffer[pOffset + 3];
		}

		#endregion
	}

	#region Web camera

	public struct WebCamDevice
	{
		private string mName;
		private bool mIsFrontFacing;

		internal WebCamDevice(string pName, bool pIsFrontFacing)
		{
			mName = pName;
			mIsFrontFacing = pIsFrontFacing;
		}

		public string name { get { return mName; } }
		public bool isFrontFacing { get { return mIsFrontFacing; } }
	}

	public sealed class WebCamTexture : Texture
	{
		private int mRequestedWidth;
		private int mRequestedHeight;
		private bool mHasPlayed;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			// deviceName and requestedFPS are ignored, so every instance behaves alike, where
			// Unity opens the named camera.
			mRequestedWidth = requestedWidth;
			mRequestedHeight = requestedHeight;
		}

		// the simulated phone's cameras
		public static WebCamDevice[] devices
		{
			get { return new WebCamDevice[] { new WebCamDevice("Back Camera", false), new WebCamDevice("Front Camera", true) }; }
		}

		// 16 x 16 until the camera has started, then the requested size
		public override int width
		{
			get { return mHasPlayed ? mRequestedWidth : 16; }
		}

		public override int height
		{
			get { return mHasPlayed ? mRequestedHeight : 16; }
		}

		public void Play()
		{
			mHasPlayed = true;
		}

		public void Pause()
		{
		}

		public void Stop()
		{
		}
	}

	#endregion
}
