// Stand-in for the Unity packages the scripts use: UI, Tilemaps, SceneManagement and TextMesh Pro (not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GridLayout : Behaviour
    {
        public virtual Vector3 cellSize { get => transform.parent.GetComponent<Grid>().cellSize; set { } }

        public Vector3 CellToWorld(Vector3Int position) => new(position.x * cellSize.x, position.y * cellSize.y, 0);
        public Vector3Int WorldToCell(Vector3 position) => new((int)Math.Floor(position.x / cellSize.x), (int)Math.Floor(position.y / cellSize.y), 0);
    }

    public class Grid : GridLayout
    {
        public override Vector3 cellSize { get; set; } = new(1, 1, 0);
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class Tilemap : GridLayout
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new();

        /// <summary>
        /// Recomputed from the tiles on every read, and an empty map throws; Unity's bounds shrink
        /// only on CompressBounds.
        /// </summary>
        public BoundsInt cellBounds => new(tiles.Keys.Min(c => c.x), tiles.Keys.Min(c => c.y), tiles.Keys.Max(c => c.x) + 1, tiles.Keys.Max(c => c.y) + 1);

        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);
    }

    public class TilemapCollider2D : Collider2D { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = new();
        internal static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
