/*
 * Shows a preview of a mission's first room. Each SetUp stops the previous tilemap refresh and
 * releases the previous room. For a non-boss mission it then instantiates the room through
 * Addressables under the grid and centres the camera root on it; null and boss missions leave the
 * preview empty.
 */
using Rentetor.Helpers.Coroutines;
using Rentetor.ValleLia.LevelBuilding;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.ValleLia.TacticMap;
using Rentetor.Tools.Extensions;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace Rentetor.ValleLia.PlayerRun.UI
{
  internal class MissionPreview : MissionSheetUiElement
  {
    [SerializeField] private Grid _grid;
    [SerializeField] private Transform _cameraRoot;

    private Room _instance;
    private WaitForRentetorCoroutine _routine;

    private AsyncOperationHandle<GameObject> _roomInstantiateOperation;

    private void UnloadRoom()
    {
      if (_instance.SafeIsUnityNull())
      {
        return;
      }

      // The handle from InstantiateAsync is kept so the same instance can be released here.
      Addressables.ReleaseInstance(_roomInstantiateOperation);
      _instance = null;
    }

    private void OnDestroy() => UnloadRoom();

    protected override void SetUp(MissionSheet instance)
    {
      _routine.SafeStopIfRunning();
      _routine = null;
      UnloadRoom();

      if (instance == null || instance.IsBossMission)
      {
        return;
      }
      string roomPath = instance.GetFirstRoomId(out string _);


      _roomInstantiateOperation = Addressables.InstantiateAsync(roomPath, _grid.transform, false, true);
      // Blocks until the room is loaded so it can be measured and positioned in this same call.
      _roomInstantiateOperation.WaitForCompletion();

      _instance = _roomInstantiateOperation.Result.GetComponent<Room>();
      BoundsInt bounds = _instance.GetBounds();
      // This is an integer centre cell: position (0,0,0) and size (10,6,1) give (5,3,0). The
      // camera keeps its own z.
      Vector3Int center = bounds.position + bounds.size / 2;
      var position = _grid.GetCellCenterWorld(center).SetZ(_cameraRoot.position.z);
      _cameraRoot.position = position;
      _instance.SetAlpha(1f);
      _routine = _instance.RefreshTilemaps().Append(() => _instance.ForceRefreshTilemaps()).StartCoroutine();
    }
  }
}
