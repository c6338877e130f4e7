// Stand-in for Unity's art assets Sprite, AudioClip and Material (UnityEngine): blank objects that keep the values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length => 0f;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();

        public Color color { get; set; } = Color.white;

        // Shader values are not kept: nothing is drawn.
        public void SetFloat(string name, float value) { }

        public Vector2 GetTextureOffset(string name) => m_TextureOffsets.TryGetValue(name, out Vector2 offset) ? offset : Vector2.zero;

        public void SetTextureOffset(string name, Vector2 offset) { m_TextureOffsets[name] = offset; }
    }
}
