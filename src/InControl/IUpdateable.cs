/*
 * Contract for objects updated with an unsigned tick count and a float time step.
 */
namespace InControl
{
	public interface IUpdateable
	{
		void Update( ulong updateTick, float deltaTime );
	}
}
