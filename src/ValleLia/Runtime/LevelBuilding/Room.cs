using System.Collections;
using UnityEngine;

namespace Rentetor.ValleLia.LevelBuilding
{
    /// <summary>A room of a mission (an addressable prefab): the tiles it covers, and its tilemaps (its children), shown at an alpha.</summary>
    public class Room : MonoBehaviour
    {
        [SerializeField] private BoundsInt _bounds;
        [SerializeField] private CanvasGroup _group;

        public BoundsInt GetBounds() => _bounds;

        /// <summary>Places the room: its tiles start at <paramref name="position"/>.</summary>
        public void SetPosition(Vector3Int position) => _bounds.position = position;

        public void SetAlpha(float alpha)
        {
            if (_group != null) _group.alpha = alpha;
        }

        /// <summary>Shows its tilemaps one a frame.</summary>
        public IEnumerator RefreshTilemaps()
        {
            foreach (Transform tilemap in transform)
            {
                tilemap.gameObject.SetActive(true);
                yield return null;
            }
        }

        /// <summary>Shows its tilemaps at once.</summary>
        public void ForceRefreshTilemaps()
        {
            foreach (Transform tilemap in transform)
            {
                tilemap.gameObject.SetActive(true);
            }
        }
    }
}
