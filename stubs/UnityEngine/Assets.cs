// Stand-in for Unity's engine: assets (materials, sprites, meshes, textures, clips) as named placeholders (not the real engine).

namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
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
}
