// Stand-in for the Unity 3 engine (UnityEngine.dll): the orthographic camera and box raycasts. One screen
// pixel is one world unit, the screen's centre at the camera's x,y; no physics is simulated.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The newest active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                for (int i = tagged.Length - 1; i >= 0; i--)
                {
                    Camera c = tagged[i].GetComponent<Camera>();
                    if (c != null)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = transform.position;
            // This ray always points along +z, whatever the camera's rotation; Unity's ray follows
            // the camera's projection and facing.
            return new Ray(new Vector3(p.x + position.x - Screen.width / 2f, p.y + position.y - Screen.height / 2f, p.z), new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
    }

    public class Collider : Component
    {
        public virtual Bounds bounds { get { return new Bounds { center = transform.position }; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        public override Bounds bounds { get { return new Bounds { center = transform.position + center, size = size }; } }
    }

    public static class Physics
    {
        // The nearest active object in the mask whose box holds the ray's x,y; a miss leaves the hit empty.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            // Only BoxCollider objects are tested and the distance and ray direction are ignored
            // in this stub; Unity's Raycast stops at the given distance and tests every collider
            // type.
            hitInfo = new RaycastHit();
            foreach (GameObject go in Player.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (!go.active || box == null || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                Bounds b = box.bounds;
                if (Mathf.Abs(ray.origin.x - b.center.x) <= b.size.x / 2 && Mathf.Abs(ray.origin.y - b.center.y) <= b.size.y / 2
                    && (hitInfo.transform == null || b.center.z < hitInfo.point.z))
                {
                    hitInfo.transform = go.transform;
                    hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, b.center.z);
                }
            }
            return hitInfo.transform != null;
        }
    }
}
