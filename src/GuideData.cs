/*
 * Data for the assembly guide: GuideStep is one step with its parts keyed by instance ID, and
 * StepPart is one part together with the ID of the step that owns it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 按照步骤的先后制作引导
/// </summary>
public class GuideStep
{
    //这一步的所有零件
    public Dictionary<int, StepPart> Parts = new Dictionary<int, StepPart>();

    //这一步的唯一编号
    public string StepID = string.Empty;

    public GuideStep()
    {
        // A new GUID for each step, so StepIDs don't repeat; GuideUI uses them as keys in StepUIs.
        StepID = Guid.NewGuid().ToString();
    }
}

//每个零件的数据
public class StepPart
{
    //零件的物体
    public Transform transform;
    //零件的blockId
    public string BlockId;
    //零件的实例编号
    public int ID;
    //零件所在步骤的编号
    public string StepID;
    //零件的材质
    public List<string> Materials = new List<string>();
}
