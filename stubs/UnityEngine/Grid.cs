// Stand-in for Unity's Grid (not the engine): maps integer cells to positions by cell size (no rotation or swizzle).
namespace UnityEngine
{
    public sealed class Grid : Behaviour
    {
        public Vector3 cellSize { get; set; } = Vector3.one;

        /// <summary>
        /// Transform scale and the cell gap are ignored, unlike Unity's Grid.
        /// </summary>
        public Vector3 GetCellCenterWorld(Vector3Int position)
            => transform.position + new Vector3((position.x + 0.5f) * cellSize.x, (position.y + 0.5f) * cellSize.y, position.z * cellSize.z);
    }
}
