/*
 * Sync steps NONE to SYNC, numbered 0 to 5 in declared order.
 */
namespace zalroVex
{
	public enum SyncDataProcesState
	{
		NONE,
		ADD,
		EDIT,
		DELETE,
		DOWN,
		SYNC
	}
}
