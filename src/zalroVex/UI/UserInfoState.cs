/*
 * User info states numbered 0 to 5; review is the zero default.
 */
namespace zalroVex.UI
{
	public enum UserInfoState
	{
		review,
		editBaseInfo,
		editBodyInfo,
		editClubInfo,
		editPreferenceInfo,
		addUser
	}
}
