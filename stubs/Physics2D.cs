// Stand-in for the Unity engine (not the engine itself): 2D box colliders, layers and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class BoxCollider2D : Component
    {
        //Box around the object's position, whatever its scale
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
    }

    public static class LayerMask
    {
        //Layer names as the project's settings give them; the index is the layer number
        public static List<string> names = new List<string> { "Default" };

        public static int GetMask(string name)
        {
            int layer = names.IndexOf(name);
            return layer < 0 ? 0 : 1 << layer;
        }
    }

    public static class Physics2D
    {
        //Nearest box on the mask's layers that the segment meets; a box holding the origin is hit at 0
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            float length = (float) Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            foreach (GameObject o in Engine.scene)
            {
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                if (box == null || (layerMask & (1 << o.layer)) == 0)
                {
                    continue;
                }
                Vector3 centre = o.transform.position;
                float enter = 0;
                float exit = distance;
                if (Slab(origin.x, direction.x / length, centre.x, box.size.x / 2, ref enter, ref exit)
                    && Slab(origin.y, direction.y / length, centre.y, box.size.y / 2, ref enter, ref exit)
                    && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }

        //Narrow [enter, exit] to the part of the ray within half of the centre on one axis
        static bool Slab(float start, float step, float centre, float half, ref float enter, ref float exit)
        {
            if (step == 0)
            {
                return Math.Abs(start - centre) <= half;
            }
            float a = (centre - half - start) / step;
            float b = (centre + half - start) / step;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }
}
