// Stand-in for the I2 Localization asset's Localize component: sets the Text beside it from the term table.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public void SetTerm(string primary)
        {
            Text target = GetComponent<Text>();
            if (target != null)
            {
                target.text = primary;
            }
        }
    }
}
