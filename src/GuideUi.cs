/*
 * Singleton controller for the step editor. InitSteps tears down any earlier steps, then puts
 * every block from Creator into a single new step and sets Finished, which StepUI.AddParts checks
 * before it will move parts. AddStep clones the StepUI template and registers it by StepID. Steps
 * marked stale through AddRefreshIcon are collected by StartRenderStepImg and re-rendered one at a
 * time by a coroutine, one second apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideUI : MonoBehaviour
{
    //步骤UI模板
    public GameObject StepUITemp;
    //添加步骤的按钮
    public GameObject AddStepBtn;
    //是否完结
    bool _finished;
    //单例对象
    static GuideUI _instance;

    //所有步骤
    public List<GuideStep> Steps = new List<GuideStep>();
    //设计中所有零件
    public Dictionary<int, StepPart> Parts = new Dictionary<int, StepPart>();
    //所有步骤UI
    public Dictionary<string, StepUI> StepUIs = new Dictionary<string, StepUI>();

    /// <summary>
    /// Snapshot of the stale tabs taken by StartRenderStepImg and read by the coroutine.
    /// </summary>
    List<StepUI> _refreshSteps = new List<StepUI>();
    /// <summary>
    /// Becomes true only in InitSteps and is never reset.
    /// </summary>
    public bool Finished
    {
        get { return _finished; }
    }

    public static GuideUI Instance
    {
        get { return _instance; }
    }

    // Start is called before the first frame update
    private void Start()
    {
        Command.CmdSetOutlineVisible(true);
        Command.CmdSetQuality(2);
        QualitySettings.antiAliasing = 8;
        //初始化显示区域
        SetViewSizeToStep();
    }

    //加载进来初始化单例对象
    void OnEnable()
    {
        // The most recently enabled GuideUI becomes the instance; disabling it clears the instance
        // to null.
        _instance = this;
    }

    //离开的时候删除单例对象
    void OnDisable()
    {
        _instance = null;
    }

    //导入ABC文件
    public void ImportABC()
    {
        Command.CmdLoadFile();
    }

    //重新制作步骤
    public void InitSteps()
    {
        // Destroys the old tab objects before the dictionaries are cleared, since after Clear they
        // can no longer be reached.
        foreach (var item in StepUIs.Values)
        {
            Destroy(item.gameObject);
        }
        Steps.Clear();
        Parts.Clear();
        StepUIs.Clear();
        AddStep();
        foreach (var item in Creator.Instance.Blocks.Values)
        {
            StepPart part = new StepPart();
            part.BlockId = item.Ref.ID;
            part.ID = item.InstanceID;
            // Every block starts in the first step, the one AddStep has just created.
            part.StepID = Steps[0].StepID;
            part.Materials.Add(item.MaterialId);
            part.transform = item.transform;
            // Dictionary.Add throws if two blocks share an InstanceID.
            Steps[0].Parts.Add(part.ID, part);
            Parts.Add(item.InstanceID, part);
        }
        _finished = true;

        //开始制作步骤图片
        StartRenderStepImg();
    }

    //添加一个步骤
    public void AddStep()
    {
        GuideStep step = new GuideStep();
        Steps.Add(step);
        GameObject newStep = GameObject.Instantiate<GameObject>(StepUITemp);
        newStep.transform.SetParent(StepUITemp.transform.parent);
        //因为新添加的物体的父级是一个Horizontal Layout Group的组件，导致缩放被强制设置为1，所以要手动缩放
        newStep.transform.localScale = new Vector3(1, 1, 1);
        StepUI stepUI = newStep.GetComponent<StepUI>();
        StepUIs.Add(step.StepID, stepUI);
        stepUI.InitStep(step);
        newStep.SetActive(true);
        //设置添加按钮始终处于最右侧便于添加
        AddStepBtn.transform.SetSiblingIndex(StepUITemp.transform.parent.childCount);
        LayoutRebuilder.MarkLayoutForRebuild(StepUITemp.transform.parent as RectTransform);
    }

    /// <summary>
    /// 零件已经被转移出去，需要更新缩略图的StepUI
    /// </summary>
    /// <param name="id"></param>
    public void AddRefreshIcon(string id)
    {
        // Marks the step's thumbnail as stale; throws KeyNotFoundException for an unknown StepID.
        StepUIs[id].IsRefresh = false;
    }

    public void StartRenderStepImg()
    {
        // Stopping by name ends a run that StartCoroutine with the same string began, so only one
        // pass runs at a time.
        StopCoroutine("RenderStepImg");
        _refreshSteps.Clear();
        foreach (var item in StepUIs.Values)
        {
            if (item.IsRefresh == false)
            {
                _refreshSteps.Add(item);
            }
        }
        StartCoroutine("RenderStepImg");
    }

    /// <summary>
    /// 把需要刷新的stepUI一个一个刷新
    /// </summary>
    /// <returns></returns>
    IEnumerator RenderStepImg()
    {
        foreach (var item in _refreshSteps)
        {
            // Re-checked on each item because the flag can change during the one-second waits.
            if (item.IsRefresh == false)
            {
                item.RendeStepImg();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// 将展示区域扩大化一些
    /// </summary>
    public void SetViewSizeToStep()
    {
        // The second argument scales with screen width: 1920 px gives about 250.
        Global.SetViewSize(50, Screen.width * 0.1302083f, 0, 0);
    }

    /// <summary>
    /// 将展示区域缩小化一些，以便留出空间编辑器UI
    /// </summary>
    public void SetViewSizeToPage()
    {
        // The third argument is 0.6875 of the width, 1320 on a 1920 px screen.
        Global.SetViewSize(50, 0, Screen.width * 0.6875f, 0);
    }
}
