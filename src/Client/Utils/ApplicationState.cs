using UnityEngine;

namespace Client.Utils
{
    /// <summary>
    /// The application's screen state: windows slide in and out across half of resolution.
    /// </summary>
    public class ApplicationState
    {
        public static ApplicationState current = new ApplicationState();

        public Vector2 resolution
        {
            get { return new Vector2(Screen.width, Screen.height); }
        }
    }
}
