// Stand-in for TextMesh Pro's TMP_Style (not the real package): a named style.
using System;
using UnityEngine;

namespace TMPro
{
    [Serializable]
    public class TMP_Style
    {
        [SerializeField] private string m_Name;

        public string name => m_Name;
    }
}
