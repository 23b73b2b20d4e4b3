/*
 * Plays short UI sound effects through one AudioSource, with one AudioClip field per Sound value,
 * set in the Inspector. Each public play method checks the static IsSound flag first, so setting
 * it false mutes every instance at once. PlayOneShot lets clips overlap on Controller instead of
 * cutting each other off. The static Instance points at the last enabled controller and is null
 * while none is enabled.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public static SoundController Instance
    {
        get { return _instance;}    
    }  
    static SoundController _instance; 
    /// <summary>
    /// Static, so all instances share it and it keeps its value while none is enabled; it starts
    /// true.
    /// </summary>
    public static bool IsSound = true;
    /// <summary>
    /// Each member matches the clip field of the same name; PlaySound and PlaySoundEffect map one
    /// to the other.
    /// </summary>
    public enum Sound
    {
        Drop,
        MouseClick,
        PickUp,
        Scroll,
        Pause,
        Del,
        Link,
        PopUp,
        PutDownNoLink,
        SaveOver,
        SelectBox,      
        SwitchList,
        SwitchTool,
    }
    public AudioClip Drop;            
    public AudioClip MouseClick;      
    public AudioClip PickUp;               
    public AudioClip Scroll;          
    public AudioClip Pause;           
    public AudioClip Del;             
    public AudioClip Link;            
    public AudioClip PopUp;           
    public AudioClip PutDownNoLink;   
    public AudioClip SaveOver;        
    public AudioClip SelectBox;      
    public AudioClip SwitchList;      
    public AudioClip SwitchTool;      

    /// <summary>
    /// Every play method calls PlayOneShot on this source, so it must be assigned before any sound
    /// is requested.
    /// </summary>
    public AudioSource Controller;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

     void OnEnable()
    {
        // The last enabled instance wins, and disabling any instance clears the reference.
        _instance = this;
    }

    void OnDisable()
    {
        _instance = null;
    }


    public void PlayDrop()
    {    
        if (!IsSound)
            return;   

        Controller.PlayOneShot(Drop);
    }
    public void PlayMouseClick()
    {
        if (!IsSound)
            return;

        Controller.PlayOneShot(MouseClick);
    }
    public void PlayPickUp()
    {
        if (!IsSound)
            return;

        Controller.PlayOneShot(PickUp);
       

       
    }

   

    public void PlayDel()
    {
        if (!IsSound)
            return;

        Controller.PlayOneShot(Del);
    }
    public void PlayLink()
    {
        if (!IsSound)
            return;

        Controller.PlayOneShot(Link);
    }
    public void PlayPopUp()
    {
        if (!IsSound)
            return;

        Controller.PlayOneShot(PopUp);
    }
    public void PlayPutDownNoLink()
    {
        if (!IsSound)
            return;
        Controller.PlayOneShot(PutDownNoLink);

    }
    public void PlaySaveOver()
    {
        if (!IsSound)
            return;
        Controller.PlayOneShot(SaveOver);
    }
    public void PlaySelectBox()
    {
        if (!IsSound)
            return;
        Controller.PlayOneShot(SelectBox);
    }
    /// <summary>
    /// Plays the PopUp clip, the same one as PlayPopUp.
    /// </summary>
    public void PlayPopSwitchList()
    {
        if (!IsSound)
            return;
        Controller.PlayOneShot(PopUp);
    }
    public void PlaySwitchTool()
    {
        if (!IsSound)
            return;
        Controller.PlayOneShot(SwitchTool);
    }

    /// <summary>
    /// Values without a case, such as an integer cast outside the enum, fall out of the switch and
    /// play nothing.
    /// </summary>
    public void PlaySound(Sound sound)
    {
        if (!IsSound)
            return;

        switch (sound)
        {
            case Sound.Del:
                Controller.PlayOneShot(Del);
                break;
            case Sound.Drop:
                Controller.PlayOneShot(Drop);
                break;
            case Sound.Link:
                Controller.PlayOneShot(Link);
                break;
            case Sound.MouseClick:
                Controller.PlayOneShot(MouseClick);
                break;
            case Sound.Pause:
                Controller.PlayOneShot(Pause);
                break;
            case Sound.PickUp:
                Controller.PlayOneShot(PickUp);
                break;
            case Sound.PopUp:
                Controller.PlayOneShot(PopUp);
                break;
            case Sound.PutDownNoLink:
                Controller.PlayOneShot(PutDownNoLink);
                break;
            case Sound.SaveOver:
                Controller.PlayOneShot(SaveOver);
                break;
            case Sound.Scroll:
                Controller.PlayOneShot(Scroll);
                break;
            case Sound.SelectBox:
                Controller.PlayOneShot(SelectBox);
                break;
            case Sound.SwitchList:
                Controller.PlayOneShot(SwitchList);
                break;
            case Sound.SwitchTool:
                Controller.PlayOneShot(SwitchTool);
                break;
        }
    }

    /// <summary>
    /// Resolves the enum to a clip first and plays it in one place. The default return is required
    /// because clip must be definitely assigned before use. It also makes out-of-range values play
    /// nothing, as in PlaySound.
    /// </summary>
    public void PlaySoundEffect(Sound sound)
    {
        if (!IsSound)
            return;

        AudioClip clip;
        switch (sound)
        {
            case Sound.Drop: clip = Drop; break;
            case Sound.MouseClick: clip = MouseClick; break;
            case Sound.PickUp: clip = PickUp; break;
            case Sound.Scroll: clip = Scroll; break;
            case Sound.Pause: clip = Pause; break;
            case Sound.Del: clip = Del; break;
            case Sound.Link: clip = Link; break;
            case Sound.PopUp: clip = PopUp; break;
            case Sound.PutDownNoLink: clip = PutDownNoLink; break;
            case Sound.SaveOver: clip = SaveOver; break;
            case Sound.SelectBox: clip = SelectBox; break;
            case Sound.SwitchList: clip = SwitchList; break;
            case Sound.SwitchTool: clip = SwitchTool; break;
            default: return;
        }
        Controller.PlayOneShot(clip);
    }

}
