/*
 * Calling Unlock raises OnUnlock with the token as sender; with no subscribers nothing happens.
 */
using System;

public class CursorLockToken
{
	public event EventHandler OnUnlock;

	public void Unlock()
	{
		if (OnUnlock != null)
		{
			OnUnlock(this, EventArgs.Empty);
		}
	}
}
