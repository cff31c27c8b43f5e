using zalroVex;
using Client.Utils;

/// <summary>
/// Singleton for the position type and the posing flag. Each setter stores the value and broadcasts
/// its event only when the value actually changes.
/// </summary>
public class SettingContext : MonoSingleton<SettingContext>
{
	public const string M_EVT_SETTINGS_POS_CHANGED = "m_evt_settings_pos_changed";

	public const string M_EVT_SETTINGS_ISPOSING = "m_evt_settings_isposing";
	
	private POSEnum currentPosType;

	private bool isPosing;
	
	public POSEnum CurrentPosType
	{
		get
		{
			return currentPosType;
		}
		set
		{
			// Assigning the current position type again is silent, so listeners see each change
			// once.
			if(currentPosType != value)
			{
				currentPosType = value;
				Messenger.Broadcast(M_EVT_SETTINGS_POS_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}

	public bool IsPosing
	{
		get
		{
			return isPosing;
		}
		set
		{
			if(isPosing != value)
			{
				isPosing = value;
				Messenger.Broadcast(M_EVT_SETTINGS_ISPOSING, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
	
}
