// Stand-in for Unity's Renderer, SpriteRenderer, LineRenderer and TrailRenderer (UnityEngine): they keep their values; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        // A blank material is made on first use, as Unity makes a per-renderer copy.
        public Material material
        {
            get => m_Material ?? (m_Material = new Material());
            set => m_Material = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount { get; set; }

        // The points are not kept: nothing is drawn.
        public void SetPosition(int index, Vector3 position) { }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float widthMultiplier { get; set; } = 1f;
    }
}
