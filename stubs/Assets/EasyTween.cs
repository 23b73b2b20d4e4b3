// Stand-in for the EasyTween UI asset: opening/closing toggles the target's active state (no animation).
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public GameObject Target;

    public void OpenCloseObjectAnimation()
    {
        Target.SetActive(!Target.activeSelf);
    }
}
