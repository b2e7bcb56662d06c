// Stand-in for the Unity engine's textures: Texture2D (pixels kept in memory, no GPU), TextureFormat,
// RenderTexture and Sprite. Nothing is ever drawn, so ReadPixels reads black.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
        RGB565
    }

    public class Texture2D : Object
    {
        readonly TextureFormat? format;
        byte[] rgba;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        /// <summary>
        /// mipChain is ignored, and memory always holds four bytes a pixel; the format only makes
        /// EncodeToPNG write three channels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            rgba = new byte[w * h * 4];
        }

        // Reads only the size from a PNG header (IHDR); the pixels stay blank. Not a PNG: false.
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(signature))
            {
                return false;
            }
            Resize(BigEndian(data, 16), BigEndian(data, 20));
            return true;
        }

        static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

        // Copies the screen area into the texture at (destX, destY); there is no renderer, so it is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
            {
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                {
                    int i = (y * width + x) * 4;
                    rgba[i] = rgba[i + 1] = rgba[i + 2] = 0;
                    rgba[i + 3] = 255;
                }
            }
        }

        /// <summary>
        /// Empty: Unity uploads the pixels to the GPU here, and this stub has no GPU.
        /// </summary>
        public void Apply()
        {
        }

        // A real PNG of the pixels (row 0 of the texture is the bottom one); RGB formats drop alpha.
        public byte[] EncodeToPNG()
        {
            bool rgb = format.HasValue;
            int channels = rgb ? 3 : 4;
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * channels];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Array.Copy(rgba, (y * width + x) * 4, row, 1 + x * channels, channels);
                    }
                    zlib.Write(row, 0, row.Length);
                }
            }
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = (byte)(rgb ? 2 : 6);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] b, int i, int v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var chunk = new byte[8 + data.Length];
            WriteBigEndian(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            data.CopyTo(chunk, 8);
            // CRC-32 (polynomial 0xEDB88320) over the type and data.
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < chunk.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            var end = new byte[4];
            WriteBigEndian(end, 0, (int)~crc);
            s.Write(chunk);
            s.Write(end);
        }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// The size and depth are ignored and nothing is allocated.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores all arguments and returns an empty sprite with no texture, unlike Unity, whose
        /// sprite shows the given rect of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite();
        }
    }
}
