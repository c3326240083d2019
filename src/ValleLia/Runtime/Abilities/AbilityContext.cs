using System;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using Rentetor.ValleLia.Abilities.Descriptions;
using UnityEngine;

namespace Rentetor.ValleLia.Abilities
{
    /// <summary>
    /// An ability as a screen offers it: the ability, whether it can be picked, the lower grade it replaces or needs, its
    /// description and type. Pooled; its views are refreshed through its update callback.
    /// </summary>
    [Serializable]
    public class AbilityContext : IPoolable, ISelectable, IUpdateable
    {
        public Ability ability;
        public bool available;
        public Ability requirement;
        public Description<Ability> description;
        public EChainType chainType;
        public AbilityType type;

        [NonSerialized] private Action _onUpdate;

        /// <summary>No icon: the art is not in this project.</summary>
        public Sprite Sprite => null;
        public string DisplayName => ability?.DisplayName;

        public static AbilityContext Get() => StaticPooler<AbilityContext>.Get();

        /// <summary>A pooled copy of this context (given to an owner that frees it).</summary>
        public AbilityContext Pool(out AbilityContext copy)
        {
            copy = Get();
            copy.ability = ability;
            copy.available = available;
            copy.requirement = requirement;
            copy.description = description;
            copy.chainType = chainType;
            copy.type = type;
            return copy;
        }

        public void Free() => StaticPooler<AbilityContext>.Free(this);

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {
            if (toggle) _onUpdate += callback;
            else _onUpdate -= callback;
        }

        public void CallUpdateCallback() => _onUpdate?.Invoke();

        public void Prepare()
        { }

        public void ResetElement()
        {
            ability = requirement = null;
            available = false;
            description = null;
            chainType = EChainType.Single;
            type = default;
            _onUpdate = null;
        }
    }
}
