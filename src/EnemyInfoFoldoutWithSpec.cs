/*
 * Holds two flags for an enemy info entry: whether it is folded out and whether it has a spec.
 */
using UnityEngine;

public class EnemyInfoFoldoutWithSpec
{
    private bool foldedOut;
    private bool hasSpec;


    public bool HasSpec { get { return hasSpec; } set { hasSpec = value; } }
    public bool FoldedOut { get { return foldedOut; } set { foldedOut = value; } }


    public EnemyInfoFoldoutWithSpec(bool foldedOut, bool hasSpec)
    {
        this.hasSpec = hasSpec;
        this.foldedOut = foldedOut;
    }
}
