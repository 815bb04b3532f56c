// Stand-in for Unity's Rect (screen rectangle) and Bounds (axis-aligned box) value types.
namespace UnityEngine
{
    /// <summary>
    /// This stub has only the four fields, while Unity's Rect also has properties such as xMin and
    /// center and a Contains method.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public override string ToString() { return string.Format("Center: {0}, Extents: {1}", center, extents); }
    }
}
