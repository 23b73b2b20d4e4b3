/*
 * Script for one step tab. InitStep attaches a GuideStep, creates the thumbnail texture if needed,
 * and wires up the Toggle and the pointer events. Selecting the tab asks Command to show that
 * step's parts, and a right-click re-renders the thumbnail. RendeStepImg points the BlockShow
 * camera at the step's parts and routes its output into the RawImage. AddParts moves the selected
 * blocks from whichever steps hold them into this step, marks both sides stale, triggers GuideUI's
 * re-render and selects this tab.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 每个标签页UI的脚本
/// </summary>
public class StepUI : MonoBehaviour
{
    //本标签页的数据
    public GuideStep Step;

    //生成缩略图的摄像机
    public BlockShow Blockshow;
    //摄像机渲染出的图片
    public RenderTexture Rendertexture;
    //缩略图的图片对象
    public RawImage Img;
    //这个步骤是否已经更新过缩略图
    bool _isRefresh = false;

    //每个步骤的缩略图在解决方案里面占的位置
    float x = 35;
    /// <summary>
    /// Copied onto Blockshow before every render.
    /// </summary>
    float y = 35;

    //这个步骤是否有了缩略图，有了缩略图就不会再次生成
    public bool IsRefresh
    {
        get { return _isRefresh; }
        set { _isRefresh = value; }
    }

    public void InitStep(GuideStep step)
    {
        if (Rendertexture == null)
        {
            // 240x286 with a 32-bit depth buffer; made only when none exists, so later calls reuse
            // it.
            Rendertexture = new RenderTexture(240,286, 32);
            Rendertexture.name = this.gameObject.name;
        }
        Step = step;

        Toggle toggle = this.gameObject.GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(SelectStep);
        EventTrigger trigger = GetComponent<EventTrigger>();
        EventTrigger.Entry pointerDown = new EventTrigger.Entry();
        pointerDown.eventID = EventTriggerType.PointerDown;
        // The EventTrigger callback receives BaseEventData, so it is cast to get at the button.
        pointerDown.callback.AddListener(evt => OnPointerDownDelegate((PointerEventData)evt));
        EventTrigger.Entry pointerUp = new EventTrigger.Entry();
        pointerUp.eventID = EventTriggerType.PointerUp;
        pointerUp.callback.AddListener(evt => OnPointerUpDelegate((PointerEventData)evt));
        
        trigger.triggers.Add(pointerDown);
        trigger.triggers.Add(pointerUp);
    }

    //标签页销毁时一并销毁它的缩略图
    void OnDestroy()
    {
        if (Rendertexture != null)
        {
            // The texture is created here in code, so it has to be destroyed explicitly.
            Destroy(Rendertexture);
        }
    }

    void SelectStep(bool active)
    {
        if (active == true)
        {
            // Passes the instance IDs of this step's parts.
            Command.CmdShowBlockSet(Step.Parts.Keys.ToList());
        }
    }

    //按钮按或者松开的响应函数
    public void OnPointerDownDelegate(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left)
        {

        }

        if (data.button == PointerEventData.InputButton.Right)
        {
            // A right-click renders whether or not IsRefresh is set.
            RendeStepImg();
        }
    }
    public void OnPointerUpDelegate(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Right)
        {

        }
        if (data.button == PointerEventData.InputButton.Left)
        {
        }
    }


    //使用摄像机渲染缩略图
    public void RendeStepImg()
    {
        // x and y have to be set before InitPos.
        Blockshow.x = x;
        Blockshow.y = y;
        Blockshow.InitPos();
        Command.CmdCreateBlockSetPreview(Blockshow.Targer.gameObject, Step.Parts.Keys.ToList());
        RawImage img = Img.GetComponent<RawImage>();
        img.texture = Rendertexture;
        Camera cam = Blockshow.GetComponent<Camera>();
        // From now on the camera renders into this tab's texture, which the RawImage displays.
        cam.targetTexture = Rendertexture;
    }

    /// <summary>
    /// 将选中的块添加到这个标签页
    /// </summary>
    public void AddParts()
    {
        //如果没有OK按钮，还不能使用分步
        if (GuideUI.Instance.Finished == false)
        {
            // Parts can't move until InitSteps has filled Parts.
            return;
        }
        //先加入步骤
        string curStepID = string.Empty;
        GuideStep step = null;
        foreach (var item in Creator.Instance.SelectedBlocks.Values)
        {
            // Throws KeyNotFoundException if a selected block is missing from Parts.
            StepPart part = GuideUI.Instance.Parts[item.InstanceID];
            // curStepID starts empty, so the first block always triggers a lookup. For example,
            // with A and B in S1, C in S2 and this tab as S3: S1 is looked up once for A and B,
            // and S2 for C.
            if (part.StepID != curStepID)
            {
                step = GuideUI.Instance.Steps.Find(p => p.StepID == part.StepID);
                curStepID = part.StepID;
                //零件已经被转移出去，需要更新缩略图的StepUI
                GuideUI.Instance.AddRefreshIcon(curStepID);
            }
            if (curStepID == this.Step.StepID)
            {//完全没有变化
                continue;
            }
            else
            {
                step.Parts.Remove(item.InstanceID);
                part.StepID = this.Step.StepID;
                // Add cannot collide here, because the part was in a different step.
                this.Step.Parts.Add(part.ID, part);
                //更新缩略图StepUI
                GuideUI.Instance.AddRefreshIcon(this.Step.StepID);
            }
        }
        GuideUI.Instance.StartRenderStepImg();
        SelectStep(true);
        // Setting isOn raises onValueChanged only when the value changes, so the call above makes
        // sure the parts are shown either way.
        this.gameObject.GetComponent<Toggle>().isOn = true;
    }

    public void AddPart(StepPart part)
    {
    }

    public void RemovePart(StepPart part)
    {
    }
}
