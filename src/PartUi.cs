/*
 * Component that carries the StepPart for a single part entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartUI : MonoBehaviour
{
    //这个步骤的数据
    public StepPart Part;

    //初始化这个步骤
    public void InitPart(StepPart part)
    {

    }
    void OnClick()
    {
    }
}
