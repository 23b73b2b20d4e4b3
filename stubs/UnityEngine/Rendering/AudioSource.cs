// Stand-in for Unity's UnityEngine.AudioSource (engine not available here; no sound is played: the clip's name is logged).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // host/test only: names of the clips played, in order.
        public static readonly List<string> Played = new List<string>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Debug.Log("PlayOneShot: " + clip.name);
            Played.Add(clip.name);
        }
    }
}
