/*
 * Switches the scene between a build mode and a full-screen view mode, driven by two UI toggles
 * whose listeners are registered in Start. Entering view mode hides the main UI group, shows the
 * view-mode objects, switches the clear flags to skybox and moves to the next skybox in the list.
 * The camera toggle enables exactly one of ModelCamera or FreeCamera and keeps the grid in step. A
 * static Instance points at the enabled component and is null while it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlocksView : MonoBehaviour
{
    public Toggle BuildViewModeBtn;
    public Toggle CameraModeBtn;
    public List<GameObject> BuildModeUI = new List<GameObject>();
    public List<GameObject> ViewModeUI = new List<GameObject>();
    public List<GameObject> FloatUI = new List<GameObject>();
    public List<GameObject> ViewScreenshotUI = new List<GameObject>();
    public List<GameObject> ShowAllUI = new List<GameObject>();

    public GameObject Tips;
    public CanvasGroup MainGroup;

    public List<Material> SkyBoxs;
    private int index = 0;

    public BlockUI UI;
    public Grid GridScript;

    private Material DefaultBox;


    private static BlocksView _instance;
    public static BlocksView Instance
    {
        get
        {
            return _instance;
        }
    }


    private void Start()
    {
        BuildViewModeBtn.onValueChanged.AddListener(BuildViewMode);
        CameraModeBtn.onValueChanged.AddListener(CameraSwitching);
        DefaultBox = RenderSettings.skybox;
    }

    private void OnEnable()
    {
        _instance = this;
    }

    private void OnDisable()
    {
        _instance = null;
    }


    public void ViewScreenshot()
    {
        foreach (GameObject a in ViewScreenshotUI)
        {
            a.SetActive(false);
        }
        // Waits one frame after hiding the objects before saving, so the frame that is captured is
        // drawn without them.
        StartCoroutine(HideUIScreenshot());
    }
    public void ShowUI()
    {
        //ui延時效果
        StartCoroutine(ShowViewUI());
    }


    IEnumerator HideUIScreenshot()
    {
        yield return null;
        Command.CmdViewScreenshotSave();
    }

    IEnumerator ShowViewUI()
    {
        // Waits 0.05 s before the objects in ShowAllUI are reactivated.
        yield return new WaitForSeconds(0.05f);
        foreach (var item in ShowAllUI)
        {
            item.SetActive(true);
        }
        Debug.Log("show view ui");
    }

    /// <summary>
    /// A value of true means view mode. CanvasGroup alpha 0 only hides the main group visually and
    /// does not deactivate it.
    /// </summary>
    public void BuildViewMode(bool value)
    {
        if (value)
        {
            MainGroup.alpha = 0;
        }
        else
        {
            MainGroup.alpha = 1;
        }

        foreach (GameObject a in ViewModeUI)
        {
            a.SetActive(value);
        }
        if (value)
        {
            foreach (var item in FloatUI)
            {
                item.SetActive(false);
            }
        }
        GridScript.IsShow = !value;
        Creator.Instance.ShowMode = value;
        BuildViewModeBtn.graphic.gameObject.SetActive(value);

        if (!value)
        {
            GridScript.SetLevel();
            UI.LastCameraViewport();
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            ShowTips st = BuildViewModeBtn.GetComponent<ShowTips>();
            st.TipsText = "Build mode";
        }
        else
        {
            Command.OnEnterShowMode();
            // Zero size is passed here for view mode; the build branch instead restores the
            // viewport through UI.LastCameraViewport.
            Global.SetViewSize(0, 0, 0, 0);
            Camera.main.clearFlags = CameraClearFlags.Skybox;
            ChangeSkyBox();
            ShowTips st = BuildViewModeBtn.GetComponent<ShowTips>();
            st.TipsText = "Handheld  E:Lock view  L:Switching image mode  ESC:Exit";
        }
    }

    /// <summary>
    /// 更换天空盒
    /// </summary>
    public void ChangeSkyBox()
    {
        if (SkyBoxs.Count == 0)
        {
            return;
        }
        // The modulo keeps the index in range when the list shrinks or wraps. For example, with 3
        // skyboxes, the index runs 0, 1, 2, 0, so each entry into view mode shows the next one.
        index %= SkyBoxs.Count;
        RenderSettings.skybox = SkyBoxs[index];
        index++;
    }

    /// <summary>
    /// 相机开关
    /// </summary>
    /// <param name="value"></param>
    public void CameraSwitching(bool value)
    {
        // Both components are expected on the main camera, and only one of them is enabled at a
        // time.
        ModelCamera MC = Camera.main.GetComponent<ModelCamera>();
        MC.enabled = !value;

        FreeCamera FC = Camera.main.GetComponent<FreeCamera>();
        FC.enabled = value;

        Global.HoldMode = value;
        if (value)
        {
            // FreeCamera is handed the main camera only when it becomes active.
            FC.Set(Camera.main);
        }
        Grid VGrid = GameObject.FindObjectOfType<Grid>();
        VGrid.CameraFree = value;
        if (value)
        {
            VGrid.SetLevel(1);
        }
        else
        {       
            VGrid.SetLevel();
        }
    }


    public void Screenshot()
    {
        // Expects a prefab named Screenshot in Resources with a Camera that has a target texture;
        // it is drawn once with the main camera's rect.
        GameObject go = Instantiate(Resources.Load("Screenshot") as GameObject);
        var camHandle = go.GetComponent<Camera>();
        camHandle.rect = Camera.main.rect;
        camHandle.Render();
        // ReadPixels reads from the active RenderTexture, so the camera's target texture must be
        // active before the read and set back to null afterwards.
        RenderTexture.active = camHandle.targetTexture;
        Texture2D virtualPhoto =
            new Texture2D(camHandle.targetTexture.width, camHandle.targetTexture.height, TextureFormat.RGB24, false);
        virtualPhoto.ReadPixels(new Rect(0, 0, camHandle.targetTexture.width, camHandle.targetTexture.height), 0, 0);
        virtualPhoto.Apply();
        RenderTexture.active = null; //can help avoid errors
        Destroy(virtualPhoto);
        Destroy(go);
    }

    public void SwitchingMode()
    {
        // Flipping isOn fires onValueChanged, which runs BuildViewMode through the listener added
        // in Start.
        BuildViewModeBtn.isOn = !BuildViewModeBtn.isOn;
    }
}
