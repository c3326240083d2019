using System;
using UnityEngine;

namespace Rentetor.ValleLia.TeamSelection
{
    /// <summary>A character standing in the HQ: tells the scene's listeners (its sounds) each animation it plays (art: none here).</summary>
    public class HQCharacter : MonoBehaviour
    {
        public static Action<GameObject, string, string> onPlayAnim;

        [SerializeField] private string _animTable;

        public void PlayAnim(string anim) => onPlayAnim?.Invoke(gameObject, _animTable, anim);
    }
}
