using UnityEngine;

namespace Rentetor.ValleLia.TacticMap
{
    /// <summary>The tactic map's camera: it may move within its bounds, the tiles of the rooms revealed.</summary>
    public class TacticMapCamera : MonoBehaviour
    {
        [SerializeField] private TacticMapGraph _map;

        private BoundsInt _bounds;

        /// <summary>Bounds the camera to the rooms revealed.</summary>
        public void ResetBounds()
        {
            var bounds = new BoundsInt();
            foreach (LevelBuilding.Room room in _map.GetComponentsInChildren<LevelBuilding.Room>())
            {
                BoundsInt roomBounds = room.GetBounds();
                bounds.size = new Vector3Int(Mathf.Max(bounds.size.x, roomBounds.position.x + roomBounds.size.x),
                    Mathf.Max(bounds.size.y, roomBounds.position.y + roomBounds.size.y), 0);
            }
            _bounds = bounds;
        }
    }
}
