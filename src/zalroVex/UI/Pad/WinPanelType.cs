/*
 * Window panel kinds numbered 0 to 14 in declared order; inserting a member renumbers every member
 * after it.
 */
namespace zalroVex.UI.Pad
{
	public enum WinPanelType
	{
		None,
		BodySetting,
		Caribration,
		HistoryList,
		ClubWindow,
		SnapShot,
		SimpleCommentUI,
		LoadingUILogo,
		SelectUser_Window,
		GolfRadar_Window,
		FilightScopdetails_Windows,
		HelpTips_Windows,
		TestDataList_Window,
		TestDataSave_Window,
		ScreenTypeSelectUI_Window
	}
}
