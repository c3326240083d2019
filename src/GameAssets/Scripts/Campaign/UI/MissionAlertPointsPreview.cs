/*
 * Previews how a mission will change the alert. Evaluate derives a maximum and a minimum point
 * change and whether the alert level will, may or won't rise. Three setup steps then turn these
 * into icons, a level text and a detail sentence. The whole preview is hidden when there is no
 * mission, or for a boss mission in the last region.
 */
using Rentetor.ValleLia.Alert;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.Missions.UI;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.UI
{
  internal class MissionAlertPointsPreview : MissionSheetUiElement
  {
    [Header("Data")]
    [SerializeField] private AlertLevelContext _alert;
    [SerializeField] private CampaignRunData _runData;
    [SerializeField] private MissionRewardType _reinforcement;
    [SerializeField] private MissionAlertPointsComputer _pointsComputer;

    [Header("Components")]
    [SerializeField] private GameObject _root;

    [Header("Alert Gains")]
    [SerializeField] private GameObject _plus;
    [SerializeField] private GameObject _minus;
    [SerializeField] private GameObject _alert0;
    [SerializeField] private GameObject _to;
    [SerializeField] private GameObject _alert2;
    [SerializeField] private GameObject _arrowUp;
    [SerializeField] private GameObject _arrowDown;

    [Header("Alert Level")]
    [SerializeField] private GameObject _alertLevelRoot;
    [SerializeField] private RentetorText _levelText;
    [SerializeField] private string _levelFormat = "{0}->{1}";

    [Header("Details")]
    [SerializeField] private RentetorText _detailsText;
    [SerializeField] private string _raiseTwoLevelUp = "The Alert will go up by 2 points and <b>reach the next level!</b>";
    [SerializeField] private string _lowerOne = "The Alert will go down by 1 point.";
    [SerializeField] private string _lowerOneCannotGoDown = "The Alert will cannot go down and will stay at 0.";
    [SerializeField] private string _raiseTwo = "The Alert will go up by 2 points.";
    [SerializeField] private string _raiseOneOrTwo = "The Alert will go up by 1 or 2 points.";
    [SerializeField] private string _raiseOneOrTwoLevelUp = "The Alert will go up by 1 or 2 points and <b>reach the next level!</b>";
    [SerializeField] private string _raiseOneOrTwoLevelUpMaybe = "The Alert will go up by 1 or 2 points and <b>may</b> reach the next level.";

    protected override void SetUp(MissionSheet instance)
    {
      if (instance.IsNull() || (instance.IsBossMission && _runData.IsLastRegion()))
      {
        _root.SafeSetActive(false);
        return;
      }

      // Activation is skipped when the root is already active, avoiding a redundant state change.
      if (!_root.activeSelf)
      {
        _root.SafeSetActive(true);
      }

      Evaluate(
        instance,
        out int points,
        out int minPoints,
        out bool positive,
        out bool minMaxDelta,
        out EYesNoMaybe alertLevelUp);

      SetupGains(points, minPoints, positive, minMaxDelta);
      SetupAlertLevel(alertLevelUp);
      SetupDetails(points, minPoints, positive, minMaxDelta, alertLevelUp);
    }

    private void Evaluate(
      MissionSheet instance,
      out int points,
      out int minPoints,
      out bool positive,
      out bool minMaxDelta,
      out EYesNoMaybe alertLevelUp)
    {
      // points starts as the computed increase. A reinforcement reward lowers both values, and a
      // negative-category reinforcement reward lowers only minPoints. Example: increase 2, reward
      // 1 and negative reward 1 give points 1 and minPoints 0.
      points = _pointsComputer.GetAlertIncrease(instance);
      minPoints = points;

      if (instance.TryGetRewardOfType(_reinforcement, out MissionReward reward))
      {
        points -= reward.RewardAmount;
        minPoints -= reward.RewardAmount;
      }

      if (instance.TryGetRewardOfType(_reinforcement, out reward, EMissionRewardCategory.Negative))
      {
        minPoints -= reward.RewardAmount;
      }

      // A change of zero counts as not positive and is shown with the lowering visuals and text.
      positive = points > 0;
      minMaxDelta = points != minPoints;

      bool levelUpMin = _alert.Points + minPoints >= _alert.PointsToNextLevel;
      bool levelUpMax = _alert.Points + points >= _alert.PointsToNextLevel;

      // The minimum is tested first: if even it reaches the threshold the level-up is Yes, and if
      // only the maximum does it is Maybe. Example: with the alert at 3 of 4, points 1 and
      // minPoints 0, the checks are 3 < 4 and 4 >= 4, so the result is Maybe.
      if (levelUpMin)
      {
        alertLevelUp = EYesNoMaybe.Yes;
        return;
      }

      if (levelUpMax)
      {
        alertLevelUp = EYesNoMaybe.Maybe;
        return;
      }

      alertLevelUp = EYesNoMaybe.No;
    }

    private void SetupGains(int points, int minPoints, bool positive, bool minMaxDelta)
    {
      _plus.SafeSetActive(positive);
      _minus.SafeSetActive(!positive);
      _arrowUp.SafeSetActive(positive);
      _arrowDown.SafeSetActive(!positive);
      // The range markers appear only when the minimum and maximum differ; the second-point marker
      // appears only when the maximum exceeds 1.
      _to.SafeSetActive(minMaxDelta);
      _alert0.SafeSetActive(minMaxDelta);
      _alert2.SafeSetActive(points > 1);
    }

    private void SetupAlertLevel(EYesNoMaybe levelUp)
    {
      if (levelUp == EYesNoMaybe.No)
      {
        _alertLevelRoot.SafeSetActive(false);
        return;
      }

      _alertLevelRoot.SafeSetActive(true);
      // With the default format and level 2, this shows 2->3.
      string str = string.Format(_levelFormat, _alert.Level, _alert.Level + 1);
      _levelText.SafeSetText(str);
    }

    private void SetupDetails(
      int points,
      int minPoints,
      bool positive,
      bool minMaxDelta,
      EYesNoMaybe levelUp)
    {
      string str;
      if (positive)
      {
        if (!minMaxDelta)
        {
          str = (levelUp == EYesNoMaybe.Yes) ? _raiseTwoLevelUp : _raiseTwo;
        }
        else
        {
          // A possible level-up gets the 'may' text; otherwise Yes or No picks between the
          // level-up text and the plain ranged text.
          if (levelUp == EYesNoMaybe.Maybe)
          {
            str = _raiseOneOrTwoLevelUpMaybe;
          }
          else
          {
            str = (levelUp == EYesNoMaybe.Yes) ? _raiseOneOrTwoLevelUp : _raiseOneOrTwo;
          }
        }
      }
      else
      {
        // For a non-positive change, the text depends only on whether the alert currently has
        // points above zero.
        str = _alert.Points > 0 ? _lowerOne : _lowerOneCannotGoDown;
      }

      _detailsText.SafeSetText(str);
    }

    private enum EYesNoMaybe
    {
      Yes,
      No,
      Maybe
    }
  }
}
