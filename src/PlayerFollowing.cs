using System;
using System.Collections.Generic;

/// <summary>
/// One shared list of followers per type; every change hands the whole list to the listeners.
/// </summary>
public static class PlayerFollowing<T>
{
    static List<T> followers = new List<T>();

    public static Action<List<T>> OnAdd;
    public static Action<List<T>> OnRemove;

    public static void AddFollower(T follower)
    {
        followers.Add(follower);
        if (OnAdd != null) OnAdd(followers);
    }

    public static void RemoveFollower(T follower)
    {
        followers.Remove(follower);
        if (OnRemove != null) OnRemove(followers);
    }
}
