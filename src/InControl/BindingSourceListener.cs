/*
 * Contract for objects that can be reset and asked to produce a BindingSource from a device.
 */
using UnityEngine;


namespace InControl
{
	public interface BindingSourceListener
	{
		void Reset();

		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
