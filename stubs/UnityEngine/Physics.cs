// Stands in for Unity's physics queries (Physics.Raycast, colliders), meshes, renderers and cameras.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public int triangleIndex { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (GameObject go in Runtime.objects)
            {
                if (go.destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && col.Cast(ray, out RaycastHit h) && h.distance <= maxDistance && (!any || h.distance < hitInfo.distance))
                    {
                        hitInfo = h;
                        any = true;
                    }
            }
            return any;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal virtual bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (!bounds.IntersectRay(ray, out float d)) return false;
            // The base collider is hit through its axis-aligned bounds and reports the reversed
            // ray direction as the normal. Unity instead tests the collider's real shape and gives
            // the surface normal at the hit point.
            hit = new RaycastHit { point = ray.GetPoint(d), normal = -ray.direction, distance = d, collider = this };
            return true;
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 lo = local.min, hi = local.max;
            var b = new Bounds(t.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// A rotated box is tested as the axis-aligned box that encloses its eight transformed
        /// corners. Rays can therefore hit empty corners that Unity's oriented box test would miss.
        /// </summary>
        public override Bounds bounds { get { return WorldBounds(transform, new Bounds(center, size)); } }
    }

    public class MeshCollider : Collider
    {
        Mesh mesh;
        bool meshSet;

        public Mesh sharedMesh
        {
            get { if (!meshSet) { meshSet = true; mesh = GetComponent<MeshFilter>()?.sharedMesh; } return mesh; }
            set { meshSet = true; mesh = value; }
        }

        public override Bounds bounds { get { return sharedMesh == null ? base.bounds : WorldBounds(transform, sharedMesh.bounds); } }

        internal override bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Mesh m = sharedMesh;
            if (m == null || !bounds.IntersectRay(ray, out float _)) return false;
            Vector3[] v = m.vertices;
            int[] tris = m.triangles;
            var w = new Vector3[v.Length];
            for (int i = 0; i < v.Length; i++) w[i] = transform.TransformPoint(v[i]);
            bool any = false;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = w[tris[i]], e1 = w[tris[i + 1]] - a, e2 = w[tris[i + 2]] - a;
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                // The sign of det is not checked, so a triangle is hit from either side. Unity
                // ignores back faces of mesh colliders by default, because
                // Physics.queriesHitBackfaces is false.
                if (Math.Abs(det) < 1e-12f) continue;
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0 || u > 1) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float vv = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
                if (vv < 0 || u + vv > 1 || d < 0 || any && d >= hit.distance) continue;
                Vector3 n = Vector3.Cross(e1, e2).normalized;
                hit = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, triangleIndex = i / 3, collider = this };
                any = true;
            }
            return any;
        }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        readonly List<int[]> subMeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }

        public int[] triangles
        {
            get { var all = new List<int>(); foreach (int[] s in subMeshes) all.AddRange(s); return all.ToArray(); }
            set { subMeshes.Clear(); subMeshes.Add((int[])value.Clone()); }
        }

        public int subMeshCount
        {
            get { return subMeshes.Count; }
            set { while (subMeshes.Count < value) subMeshes.Add(new int[0]); if (value > 0) subMeshes.RemoveRange(value, subMeshes.Count - value); }
        }

        public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }
        public void SetTriangles(int[] triangles, int submesh) { subMeshes[submesh] = (int[])triangles.Clone(); }

        public Bounds bounds
        {
            get
            {
                if (verts.Length == 0) return new Bounds();
                var b = new Bounds(verts[0], Vector3.zero);
                foreach (Vector3 v in verts) b.Encapsulate(v);
                return b;
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        [NonSerialized] bool own;
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get
            {
                if (!own && sharedMesh != null) { sharedMesh = Instantiate(sharedMesh); sharedMesh.name = sharedMesh.name.Replace("(Clone)", " Instance"); own = true; }
                return sharedMesh;
            }
            set { sharedMesh = value; own = true; }
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [NonSerialized] bool own;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); own = false; } }
        public Material material { get { return materials.Length > 0 ? shared[0] : null; } set { sharedMaterial = value; } }

        public Material[] materials
        {
            get
            {
                if (!own)
                {
                    for (int i = 0; i < shared.Length; i++)
                        if (shared[i] != null) { string n = shared[i].name; shared[i] = Instantiate(shared[i]); shared[i].name = n + " (Instance)"; }
                    own = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); own = true; }
        }

        internal virtual Mesh RenderMesh { get { return GetComponent<MeshFilter>()?.sharedMesh; } }
        public Bounds bounds { get { Mesh m = RenderMesh; return m == null ? new Bounds(transform.position, Vector3.zero) : Collider.WorldBounds(transform, m.bounds); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        internal override Mesh RenderMesh { get { return sharedMesh; } }

        public void BakeMesh(Mesh mesh)
        {
            // Only the shared mesh's vertices and triangles are copied as they are. Unity bakes
            // the current skinned pose with bones and blend shapes applied.
            mesh.subMeshCount = 1;
            if (sharedMesh == null) { mesh.vertices = new Vector3[0]; mesh.triangles = new int[0]; return; }
            mesh.vertices = sharedMesh.vertices;
            mesh.subMeshCount = sharedMesh.subMeshCount;
            for (int i = 0; i < sharedMesh.subMeshCount; i++) mesh.SetTriangles(sharedMesh.GetTriangles(i), i);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        float Tan { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (2f * position.x / Screen.width - 1f) * Tan * aspect, y = (2f * position.y / Screen.height - 1f) * Tan;
            Vector3 d = transform.rotation * new Vector3(x, y, 1f);
            return new Ray(transform.position + d * nearClipPlane, d);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(p.z) < 1e-6f) return new Vector3(0, 0, p.z);
            return new Vector3((p.x / (p.z * Tan * aspect) + 1f) * Screen.width / 2f, (p.y / (p.z * Tan) + 1f) * Screen.height / 2f, p.z);
        }
    }
}
