// Stand-in for the Unity engine: textures. A texture holds its size and, for Texture2D, the image
// bytes it was loaded from; there are no pixels to draw.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public class Texture : Object
    {
        protected int mWidth;
        protected int mHeight;

        public int width
        {
            get { return mWidth; }
        }

        public int height
        {
            get { return mHeight; }
        }
    }

    public class Texture2D : Texture
    {
        private TextureFormat mFormat = TextureFormat.RGBA32;
        private byte[] mImage;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        /// <summary>
        /// The mipmap flag is ignored. Unity makes a mip chain when it is true; here there are no
        /// levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            mWidth = width;
            mHeight = height;
            mFormat = format;
        }

        // Takes the size from a PNG header and keeps the bytes; anything else is refused.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || !StartsWithPngSignature(data) || Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
            {
                return false;
            }
            mWidth = ReadBigEndian(data, 16);
            mHeight = ReadBigEndian(data, 20);
            mImage = (byte[])data.Clone();
            return true;
        }

        // Reads from the active render target, which holds nothing drawn: the image becomes blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            mImage = null;
        }

        // The loaded image, or a blank PNG of the texture's size.
        public byte[] EncodeToPNG()
        {
            if (mImage != null)
            {
                return (byte[])mImage.Clone();
            }
            return BlankPng(Math.Max(mWidth, 1), Math.Max(mHeight, 1), mFormat == TextureFormat.RGB24 ? 3 : 4);
        }

        private static readonly byte[] sPngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        private static bool StartsWithPngSignature(byte[] data)
        {
            for (int i = 0; i < sPngSignature.Length; i++)
            {
                if (data[i] != sPngSignature[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        private static byte[] BlankPng(int width, int height, int channels)
        {
            MemoryStream png = new MemoryStream();
            png.Write(sPngSignature, 0, sPngSignature.Length);

            byte[] header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = (byte)(channels == 3 ? 2 : 6);
            WriteChunk(png, "IHDR", header);

            // Each row is a filter byte (0) and then zeroed pixels.
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * channels];
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, data.Length);
            s.Write(length, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            s.Write(typeAndData, 0, typeAndData.Length);
            byte[] crc = new byte[4];
            WriteBigEndian(crc, 0, (int)Crc32(typeAndData));
            s.Write(crc, 0, 4);
        }

        private static void WriteBigEndian(byte[] data, int offset, int value)
        {
            data[offset] = (byte)(value >> 24);
            data[offset + 1] = (byte)(value >> 16);
            data[offset + 2] = (byte)(value >> 8);
            data[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return crc ^ 0xFFFFFFFF;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        /// <summary>
        /// The depth argument is ignored. In Unity it sets the bits of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            mWidth = width;
            mHeight = height;
        }
    }

    public struct WebCamDevice
    {
        private string mName;
        private bool mIsFrontFacing;

        public string name
        {
            get { return mName; }
        }

        public bool isFrontFacing
        {
            get { return mIsFrontFacing; }
        }
    }

    // There is no camera device: the list is empty and nothing is captured.
    public class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            mWidth = requestedWidth;
            mHeight = requestedHeight;
        }

        public static WebCamDevice[] devices
        {
            get { return new WebCamDevice[0]; }
        }

        public int videoRotationAngle
        {
            get { return 0; }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
