// Stand-in for the engine (UnityEngine): textures with a size only (blank pixels), PNG writing and reading of the size, WebCamTexture with the host's devices.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	#region Enums

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2,
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1,
	}

	#endregion

	public class Texture : Object
	{
		internal int mEngineWidth;
		internal int mEngineHeight;

		public virtual int width { get { return mEngineWidth; } set { mEngineWidth = value; } }
		public virtual int height { get { return mEngineHeight; } set { mEngineHeight = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		private static uint[] mCrcTable;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			mEngineWidth = width;
			mEngineHeight = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4); } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4); } }

		#region Pixels

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		public bool Resize(int width, int height)
		{
			mEngineWidth = width;
			mEngineHeight = height;
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			this.format = format;
			return Resize(width, height);
		}

		#endregion

		#region PNG

		// a real PNG of the texture's size with blank pixels
		public byte[] EncodeToPNG()
		{
			bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
			int bytesPerPixel = alpha ? 4 : 3;
			int w = mEngineWidth > 0 ? mEngineWidth : 1;
			int h = mEngineHeight > 0 ? mEngineHeight : 1;

			byte[] compressed;
			using (MemoryStream raw = new MemoryStream())
			{
				using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
				{
					byte[] row = new byte[1 + w * bytesPerPixel];
					for (int y = 0; y < h; ++y) zlib.Write(row, 0, row.Length);
				}
				compressed = raw.ToArray();
			}

			byte[] header = new byte[13];
			WriteInt(header, 0, w);
			WriteInt(header, 4, h);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);

			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				WriteChunk(png, "IHDR", header);
				WriteChunk(png, "IDAT", compressed);
				WriteChunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		// takes the size from a PNG header; other data leaves an 8 x 8 texture and returns false
		public bool LoadImage(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 137 && data[1] == 80 && data[2] == 78 && data[3] == 71
				&& data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
			{
				mEngineWidth = ReadInt(data, 16);
				mEngineHeight = ReadInt(data, 20);
				return true;
			}
			mEngineWidth = 8;
			mEngineHeight = 8;
			return false;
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

		// for the host, which names the devices of the simulated phone
		public WebCamDevice(string pName, bool pIsFrontFacing)
		{
			mName = pName;
			mIsFrontFacing = pIsFrontFacing;
		}

		public string name { get { return mName; } }
		public bool isFrontFacing { get { return mIsFrontFacing; } }
	}

	public sealed class WebCamTexture : Texture
	{
		private bool mIsPlaying;
		private bool mHasPlayed;

		public WebCamTexture() : this("", 0, 0, 0)
		{
		}

		public WebCamTexture(string deviceName) : this(deviceName, 0, 0, 0)
		{
		}

		public WebCamTexture(int requestedWidth, int requestedHeight) : this("", requestedWidth, requestedHeight, 0)
		{
		}

		public WebCamTexture(int requestedWidth, int requestedHeight, int requestedFPS) : this("", requestedWidth, requestedHeight, requestedFPS)
		{
		}

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) : this(deviceName, requestedWidth, requestedHeight, 0)
		{
		}

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
			this.requestedWidth = requestedWidth;
			this.requestedHeight = requestedHeight;
			this.requestedFPS = requestedFPS;
		}

		public static WebCamDevice[] devices { get { return EngineHost.WebCamDevices.ToArray(); } }

		public string deviceName { get; set; }
		public int requestedWidth { get; set; }
		public int requestedHeight { get; set; }
		public float requestedFPS { get; set; }
		public bool isPlaying { get { return mIsPlaying; } }
		public bool isReadable { get { return true; } }
		public bool didUpdateThisFrame { get { return mIsPlaying; } }
		public int videoRotationAngle { get { return 0; } }
		public bool videoVerticallyMirrored { get { return false; } }

		// 16 x 16 until the camera has started, then the requested size
		public override int width
		{
			get { return mHasPlayed ? (requestedWidth > 0 ? requestedWidth : 640) : 16; }
			set { }
		}

		public override int height
		{
			get { return mHasPlayed ? (requestedHeight > 0 ? requestedHeight : 480) : 16; }
			set { }
		}

		public void Play()
		{
			mIsPlaying = true;
			mHasPlayed = true;
		}

		public void Pause()
		{
			mIsPlaying = false;
		}

		public void Stop()
		{
			mIsPlaying = false;
		}

		internal override void OnEngineDestroyed()
		{
			Stop();
		}
	}

	#endregion
}
