// Stand-in for Unity's engine: assets (materials, sprites, meshes, textures, clips) as named placeholders (not the real engine).
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; }
    }

    public class Sprite : Object
    {
        internal Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class Mesh : Object { }

    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    // Writes a blank (black, 1-bit grey) PNG image.
    internal static class Png
    {
        internal static void WriteBlank(Stream output, int width, int height)
        {
            width = System.Math.Max(1, width);
            height = System.Math.Max(1, height);
            output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            PutInt(header, 0, width);
            PutInt(header, 4, height);
            header[8] = 1;  // bit depth
            header[9] = 0;  // grey
            Chunk(output, "IHDR", header);
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + (width + 7) / 8];  // filter byte 0, then zero pixels
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(output, "IDAT", data.ToArray());
            Chunk(output, "IEND", new byte[0]);
        }

        static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream output, string type, byte[] data)
        {
            var bytes = new byte[12 + data.Length];
            PutInt(bytes, 0, data.Length);
            for (int i = 0; i < 4; i++) bytes[4 + i] = (byte)type[i];
            data.CopyTo(bytes, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= bytes[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            PutInt(bytes, 8 + data.Length, (int)~crc);
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
