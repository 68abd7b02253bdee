// Stand-in for the Unity engine: the 2D world (orthographic camera, box colliders and the ray cast
// against them, sprite renderers, text meshes).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // Orthographic: the screen's height spans 2 * orthographicSize world units around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            return new Vector3(
                center.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                center.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                center.z + position.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }

        internal bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position;
            float cx = center.x + offset.x * scale.x;
            float cy = center.y + offset.y * scale.y;
            float hw = System.Math.Abs(size.x * scale.x) / 2;
            float hh = System.Math.Abs(size.y * scale.y) / 2;
            return point.x >= cx - hw && point.x <= cx + hw && point.y >= cy - hh && point.y <= cy + hh;
        }
    }

    public struct RaycastHit2D
    {
        Collider2D mCollider;

        internal RaycastHit2D(Collider2D collider)
        {
            mCollider = collider;
        }

        public Collider2D collider
        {
            get { return mCollider; }
        }
    }

    public static class Physics2D
    {
        // Hits the active box collider whose world box holds origin; of several, the nearest to the
        // camera (smallest z), then the last made.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            BoxCollider2D best = null;
            float bestZ = float.MaxValue;
            foreach (Component c in Host.sComponents)
            {
                if (c is BoxCollider2D box && !box.mDestroyed && box.IsActiveAndEnabled() && box.Contains(origin))
                {
                    float z = box.transform.position.z;
                    if (z <= bestZ)
                    {
                        best = box;
                        bestZ = z;
                    }
                }
            }
            return new RaycastHit2D(best);
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
