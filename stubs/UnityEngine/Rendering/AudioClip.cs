// Stand-in for Unity's UnityEngine.AudioClip (engine not available here; no sound is played).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // host/test only: a named clip (the sound data is not needed).
        public static AudioClip Create(string name) => new AudioClip { name = name };
    }
}
