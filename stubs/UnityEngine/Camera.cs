// Stand-in for Unity's Camera and Ray (UnityEngine): nothing is drawn; screen points map to the world at 100 pixels per unit.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled Camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.s_Objects)
                    if (!go.m_Destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy)
                        foreach (Component c in go.m_Components)
                            if (c is Camera cam && cam.m_Enabled) return cam;
                return null;
            }
        }

        // The screen's centre is the camera's x, y; z is the point's own.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) / 100f, c.y + (position.y - Screen.height / 2f) / 100f, position.z);
        }

        // The inverse; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * 100f + Screen.width / 2f, (position.y - c.y) * 100f + Screen.height / 2f, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position), Vector3.forward);
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }
}
