// Stand-in for Unity's AudioSource: plain, not the engine; nothing is heard, clips played are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Stand-in only: every clip given to PlayOneShot, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }
}
