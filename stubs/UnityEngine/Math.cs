// Stand-in for Unity's vector types (not Unity's code): only what the scripts and the stand-in use.
namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 up => new(0, 1);
        public static Vector2 down => new(0, -1);
        public float this[int i] { get => i == 0 ? x : y; set { if (i == 0) x = value; else y = value; } }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public record struct Vector3(float x, float y, float z)
    {
        /// <summary>
        /// Index 2 reads and writes y here, where Unity's Vector3 gives z.
        /// </summary>
        public float this[int i] { get => i == 0 ? x : y; set { if (i == 0) x = value; else y = value; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    }

    public record struct Vector3Int(int x, int y, int z);

    public record struct BoundsInt(int xMin, int yMin, int xMax, int yMax);

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }
}
