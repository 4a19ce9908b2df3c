/// <summary>
/// Delegate type whose invocation returns another Upgrade, which can itself be invoked.
/// </summary>
public delegate Upgrade Upgrade();
