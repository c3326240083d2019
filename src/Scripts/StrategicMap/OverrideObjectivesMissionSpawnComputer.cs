/*
 * Adjusts the rewards of missions already picked for spawning. When the current campaign is the
 * _city sheet it uses the city entry list, otherwise the general list. For each entry whose dialog
 * condition is not valid, it overrides that reward with the entry's fallback. The secondary-reward
 * fallbacks, set per reward type, are applied only if at least one override happened.
 */
using System;
using System.Collections.Generic;
using Rentetor.ValleLia.Campaigns;
using Rentetor.ValleLia.Missions;
using Rentetor.ValleLia.PlayerRun.Narration;
using Rentetor.ValleLia.StrategicMap;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.ValleLia.PlayerRun.StrategicMap
{
  public class OverrideObjectivesMissionSpawnComputer : MissionSpawnComputer
  {
    #region Serialized

    [SerializeField] private FullRunData _fullRun;
    [SerializeField] private CampaignSheet _city;
    [SerializeField] private List<SEntry> _entries;
    [SerializeField] private List<SEntry> _cityEntries;
    [SerializeField] private List<SSecondaryFallback> _secondaryFallbacks;

    #endregion
    
    protected override void Compute(MissionSpawnContext context)
    {
      var override_ = false;
      var entries = _entries;

      if (_fullRun.CurrentCampaign.TryGetCampaign(out var currentCampaign) && currentCampaign == _city)
      {
        entries = _cityEntries;
      }
      
      foreach (var entry in entries)
      {
        // A valid condition leaves the reward alone, and the override applies only while the
        // condition is unmet. Example: with two entries where only the second condition fails,
        // only the second reward is overridden, and the secondary fallbacks then run.
        if (entry.condition.IsValid)
        {
          continue;
        }

        override_ = true;
        context.PickedMissions.OverrideReward(entry.reward, entry.fallback);
      }

      if (!override_)
      {
        return;
      }

      foreach (var fallback in _secondaryFallbacks)
      {
        context.PickedMissions.SecondaryRewardFallback(fallback.type, fallback.secondary);
      }
    }


    [Serializable]
    private struct SEntry
    {
      public DialogCondition condition;
      public MissionReward reward;
      public MissionReward fallback;
    }

    [Serializable]
    private struct SSecondaryFallback
    {
      public MissionRewardType type;
      public MissionReward secondary;
    }
  }
}
