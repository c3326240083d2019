// Stand-in for TextMesh Pro's TMP_StyleSheet (not the real package): an asset listing named styles.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TMP_StyleSheet : ScriptableObject
    {
        [SerializeField] private List<TMP_Style> m_StyleList = new List<TMP_Style>();

        public TMP_Style GetStyle(string name) => m_StyleList.Find(style => style != null && style.name == name);
    }
}
