using Rentetor.ValleLia.Characters;
using UnityEngine;
using UnityEngine.AddressableAssets;
using static PlayerRun.Host.Wiring;

namespace PlayerRun.Host
{
    /// <summary>
    /// Job 35: what the character panels show of each character: its text (its role), its colour, its portrait (an addressable
    /// sprite) and its icon (the sheet's own sprite); the art is a blank placeholder named after it.
    /// </summary>
    internal partial class GameContent
    {
        private void Characters(GameAssets assets)
        {
            var texts = Shared<CharacterTextTable>();
            var colours = Shared<CharacterColorTable>();
            var sprites = Shared<CharacterSpriteTable>();
            foreach ((string name, string text, Color colour) in new[] { ("Marco", "Squad leader", Color.blue), ("Eri", "Grenade expert", Color.yellow),
                         ("Tarma", "Vehicle mechanic", Color.green), ("Fio", "Supply officer", Color.red) })
            {
                CharacterSheet sheet = assets.Characters.GetValue.Find(c => c.name == name);
                AddEntry(texts, "_entries", sheet, text);
                AddEntry(colours, "_entries", sheet, colour);
                AddEntry(sprites, "_entries", sheet, new AssetReferenceAtlasedSprite().Set("m_AssetGUID", name + " portrait"));
                sheet.Set("_sprite", Icon(name + " icon"));
            }
        }
    }
}
