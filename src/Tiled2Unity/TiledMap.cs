using UnityEngine;

namespace Tiled2Unity
{
    /// <summary>
    /// The imported map's component; GameManager sizes the level's bounds from it.
    /// </summary>
    public class TiledMap : MonoBehaviour
    {
        public int MapWidthInPixels;
        public int MapHeightInPixels;
    }
}
