/*
 * Pages through the inventory's weapons, showing a fixed number of pooled weapon views per page
 * with separators. While enabled it redraws on inventory changes and on left or right button
 * clicks, and disabling frees every view and separator. Each redraw returns the previous page's
 * pooled contexts before taking new ones, so a page's contexts are held only until the next
 * redraw.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
  internal class InventoryWeaponsView : MonoBehaviour
  {
    [SerializeField] private int _itemsPerPage = 4;
    [SerializeField] private Inventory _inventory;
    [SerializeField] private Weapons.WeaponsTable _weaponsTable;
    [SerializeField] private WeaponDataViewPooler _pooler;
    [SerializeField] private TransformPooler _separatorPooler;
    [SerializeField] private LButton _paginationLeft;
    [SerializeField] private LButton _paginationRight;
    [SerializeField] private IntTarget _pageIndex;
    [SerializeField] private RentetorText _pageText;

    private System.Action _onDataSourceChangedAction;
    private System.Action _onLeftAction;
    private System.Action _onRightAction;

    private System.Action OnDataSourceChangedAction => _onDataSourceChangedAction ?? (_onDataSourceChangedAction = OnDataSourceChanged);
    private System.Action OnLeftAction => _onLeftAction ?? (_onLeftAction = OnLeft);
    private System.Action OnRightAction => _onRightAction ?? (_onRightAction = OnRight);

    private List<WeaponDataView> _weapons;
    private List<PoolableTransform> _separators;
    private int _page;
    private List<WeaponDataContext> _pooledContexts;


    private List<WeaponDataView> Weapons => _weapons ?? (_weapons = new List<WeaponDataView>());
    private List<PoolableTransform> Separators => _separators ?? (_separators = new List<PoolableTransform>());
    private List<WeaponDataContext> PooledContexts => _pooledContexts ?? (_pooledContexts = new List<WeaponDataContext>(_itemsPerPage));

    private void OnEnable()
    {
      Register(true);
      Show(true);
    }

    private void OnDisable()
    {
      Register(false);
      Show(false);
    }

    private void Register(bool toggle)
    {
      _inventory.RegisterUpdateCallback(OnDataSourceChangedAction, toggle);
      _paginationLeft.Listen(OnLeftAction, toggle);
      _paginationRight.Listen(OnRightAction, toggle);
    }

    /// <summary>
    /// Moves forward from the current page while a whole page fits after it. With 4 per page and 9
    /// weapons, starting from page 0: 0+4&lt;=9 gives page 1, 4+4&lt;=9 gives page 2, and 8+4&gt;9
    /// stops at page 2. It never moves backwards and redraws only if the page changed.
    /// </summary>
    public void SelectLastPage()
    {
      int pageCalc = _page;
      int i = _page * _itemsPerPage;
      int weaponsCount = _inventory.WeaponsCount;
      while (i + _itemsPerPage <= weaponsCount)
      {
        pageCalc++;
        i = pageCalc * _itemsPerPage;
      }

      if (pageCalc != _page)
      {
        _page = pageCalc;
        Show(true);
      }
    }

    private void OnDataSourceChanged() => Show(true);

    private void OnLeft()
    {
      // There is no lower bound here; Show makes the left button non-interactable on page 0.
      _page--;
      Show(true);
    }

    private void OnRight()
    {
      _page++;
      Show(true);
    }

    private void Show(bool toggle)
    {
      PooledContexts.FreeAndClear();

      List<WeaponDataView> weapons = Weapons;
      List<PoolableTransform> separators = Separators;

      if (!toggle)
      {
        // Asking for zero items frees every weapon view and separator back to their pools.
        _pooler.FreeOrGetCount(weapons, 0, _separatorPooler, separators);
        return;
      }

      int index = _page * _itemsPerPage;
      int count = _inventory.WeaponsCount;
      _pageIndex.SafeSetValue(_page);
      _pageText.SafeSetText((_page + 1).ToCulture());
      // The page number is shown only when the inventory holds at least one full page of weapons.
      _pageText.SafeSetGameobjectActive(count >= _itemsPerPage);
      _paginationLeft.SafeSetInteractable(_page > 0);
      // Right stays clickable while the current page's end index is within the weapon count: with
      // 4 per page, 8 weapons and page 0, the check is 4 <= 8.
      _paginationRight.SafeSetInteractable(index + _itemsPerPage <= count);
      int countNeeded = _itemsPerPage;
      _pooler.FreeOrGetCount(weapons, countNeeded, _separatorPooler, separators);
      for (int i = 0; i < countNeeded; i++)
      {
        int inventoryIndex = index + i;
        PartySaveData.WeaponData weaponData = _inventory.GetWeaponData(inventoryIndex);
        WeaponDataView view = Weapons[i];
        WeaponDataContext context = StaticPooler<WeaponDataContext>.Get();
        PooledContexts.Add(context);
        // Inventory weapons are shown without an owning character.
        context.owner = null;
        context.weaponData = weaponData;
        context.inventoryIndex = inventoryIndex;
        context.sheet = _weaponsTable.GetWeapon(context?.weaponData?.id).Sheet;
        view.SetInstance(context!);
      }
    }

    [System.Serializable]
    private class WeaponDataViewPooler : BehaviourPooler<WeaponDataView>
    {
      private WeaponDataViewPooler(int count) : base(count) { }
    }
  }
}
