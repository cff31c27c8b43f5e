/*
 * Contract for objects updated with frame, fixed-step and real delta times.
 */
namespace Client.Utils
{
	public interface UpdateComponent
	{
		void update(float deltaTime, float fixedDeltaTime, float realDeltaTime);
	}
}
