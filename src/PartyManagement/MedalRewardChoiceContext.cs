/*
 * Pooled, serializable pairing of a character sheet with an ability context, offered as a
 * selectable choice whose sprite and display name come from the ability. Instances come from
 * StaticPooler through Pool, and Free or Dispose return them to it. Setup resets first, which
 * frees any ability already held before storing the new one.
 */
using System;
using Rentetor.ValleLia.Abilities;
using Rentetor.ValleLia.Characters;
using Rentetor.Tools;
using Rentetor.Tools.GUI;
using UnityEngine;
using Values;

namespace Rentetor.ValleLia.PlayerRun
{
    [Serializable]
    public class MedalRewardChoiceContext : ISelectable
    {
        [SerializeField]
        private CharacterSheet _owner = null;
        [SerializeField]
        private AbilityContext _ability = null;

        public CharacterSheet Owner { get => _owner; private set => _owner = value; }
        public AbilityContext Ability { get => _ability; private set => _ability = value; }

        /// <summary>
        /// The pooled instance is both returned and handed out through the out parameter.
        /// </summary>
        public static MedalRewardChoiceContext Pool(CharacterSheet owner, AbilityContext ability, out MedalRewardChoiceContext context)
        {
            context = StaticPooler<MedalRewardChoiceContext>.Get();
            context.Setup(owner, ability);

            return context;
        }

        public void Free()
        {
            StaticPooler.Free(this);
        }

        public void Dispose()
        {
            this.Free();
        }

        public void ResetElement()
        {
            _owner = null;
            // Frees the held ability, so the choice takes ownership of the ability passed to Pool.
            _ability?.Free();
            _ability = null;
        }

        public void Prepare()
        {

        }

        /// <summary>
        /// Both are null when no ability is set.
        /// </summary>
        public Sprite Sprite => this.Ability?.Sprite;
        public string DisplayName => this.Ability?.DisplayName;

        public void RegisterUpdateCallback(Action callback, bool toggle)
        {

        }

        private void Setup(CharacterSheet owner, AbilityContext ability)
        {
            this.ResetElement();

            this.Owner = owner;
            this.Ability = ability;
        }
    }

    /// <summary>
    /// Editor-created list asset holding these choices.
    /// </summary>
    [CreateAssetMenu(fileName = "MedalRewardChoiceContext.list.asset", 
       menuName = "MetalSlug/PlayerRun/Medal/MedalRewardChoiceList")]
    public class MedalRewardChoiceList : ListValue<MedalRewardChoiceContext> { }
}
