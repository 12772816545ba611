// Stand-in for Unity's scene manager, UI text and tilemap modules (see UnityEngine.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action<int> build;
        internal static int? pending;
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public bool enabled = true;
    }
}

namespace UnityEngine.Tilemaps
{
    public record BoundsInt(int xMin, int yMin, int xMax, int yMax)
    {
        public IEnumerable<Vector3Int> allPositionsWithin =>
            Enumerable.Range(yMin, yMax - yMin).SelectMany(y => Enumerable.Range(xMin, xMax - xMin).Select(x => new Vector3Int(x, y, 0)));
    }

    public class Tilemap : Component
    {
        readonly HashSet<Vector3Int> tiles = new();
        /// <summary>
        /// Only the cell is stored, with no tile argument; Unity's SetTile takes a tile, and null
        /// clears the cell.
        /// </summary>
        public void SetTile(Vector3Int position) => tiles.Add(position);
        public bool HasTile(Vector3Int position) => tiles.Contains(position);
        public BoundsInt cellBounds => new(tiles.Min(t => t.x), tiles.Min(t => t.y), tiles.Max(t => t.x) + 1, tiles.Max(t => t.y) + 1);
    }
}
