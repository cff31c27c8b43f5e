// Stand-in for AVPro Video's MediaPlayer (RenderHeads.Media.AVProVideo): the component that plays the
// help video. No video is decoded or shown; playing and stopping are written to the log.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public bool m_Loop;

        public void Play()
        {
            Debug.Log(name + ": the help video plays" + (m_Loop ? " in a loop" : string.Empty));
        }

        public void Stop()
        {
            Debug.Log(name + ": the help video stops");
        }
    }
}
