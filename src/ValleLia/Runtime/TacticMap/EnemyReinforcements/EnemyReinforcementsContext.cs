using UnityEngine;

namespace Rentetor.ValleLia.TacticMap.EnemyReinforcements
{
    /// <summary>The enemy reinforcements of the mission: the waves already come and the turns before the next.</summary>
    [CreateAssetMenu(fileName = "EnemyReinforcementsContext", menuName = "ValleLia/TacticMap/EnemyReinforcementsContext")]
    public class EnemyReinforcementsContext : RentetorScriptableObject
    {
        [SerializeField] private int _wavesSpawned;
        [SerializeField] private int _turnsBeforeNextWave;

        public void Restore(EnemyReinforcementsData data)
        {
            _wavesSpawned = data.wavesSpawned;
            _turnsBeforeNextWave = data.turnsBeforeNextWave;
        }

        public EnemyReinforcementsData Save() => new EnemyReinforcementsData { wavesSpawned = _wavesSpawned, turnsBeforeNextWave = _turnsBeforeNextWave };
    }
}
