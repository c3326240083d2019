using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.Tools.ValueTarget
{
    /// <summary>Shows a flag: its target objects are active while it is true (a lock icon, a "selected" mark...).</summary>
    public class BoolTarget : ValueTarget<bool>
    {
        [SerializeField] private List<GameObject> _targets = new List<GameObject>();

        protected override void UpdateTarget(bool value)
        {
            foreach (GameObject target in _targets)
            {
                if (target != null) target.SetActive(value);
            }
        }
    }
}
