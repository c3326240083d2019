namespace Rentetor.ValleLia.TacticMap.Characters
{
    /// <summary>The damage an attack did to a target (by its id): in all (with the synchronised partners'), by the attacker alone, and the dodge the target got.</summary>
    public struct SDamage
    {
        public string target;
        public int damageTotal;
        public int damageSelf;
        public int dodge;
    }
}
