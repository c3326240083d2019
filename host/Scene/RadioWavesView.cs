using System.Linq;
using TMPro;
using UnityEngine;

namespace PlayerRun.Host
{
    /// <summary>Stands for the radio waves' art (bars whose heights the waves' animation sets): prints each bar's height, `Radio waves: 3 7 5`.</summary>
    public class RadioWavesView : MonoBehaviour
    {
        [SerializeField] private RectTransform _root;
        [SerializeField] private TMP_Text _text;

        private void LateUpdate()
        {
            _text.text = "Radio waves: " + string.Join(" ", _root.GetComponentsInChildren<RectTransform>(true).Where(bar => bar != _root)
                .Select(bar => Mathf.RoundToInt(bar.sizeDelta.y)));
        }
    }
}
