/*
 * Holds the swing scene's current model type in a singleton and announces each change to it.
 */
using Client.Utils;
using UnityEngine;

public class SwingSceneContext : MonoSingleton<SwingSceneContext>
{
    public const string M_UI_EVT_CURRENT_SWING_MODELTYPE_CHANGED = "m_ui_evt_swingscene_modeltype_changed";
    public EnumModelType _currentModelType;
    public EnumModelType currentModelType
    {
        get
        {
            return _currentModelType;
        }
        set
        {
            _currentModelType = value;
            // Broadcasts on every assignment, even when the value is unchanged, and does not fail
            // when nobody is listening.
            Messenger<EnumModelType>.Broadcast(M_UI_EVT_CURRENT_SWING_MODELTYPE_CHANGED, _currentModelType, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }


}
