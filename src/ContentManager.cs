/*
 * Hands out one lazily created shared instance through Shared(), using double-checked locking so
 * concurrent first calls create only one.
 */
using UnityEngine;

public sealed class ContentManager
{
    //
    //  Constructor
    //
    public ContentManager()
    {
    }

    private static volatile ContentManager instance;
    private static readonly object locker = new object();

    public static ContentManager Shared()
    {
        if (instance == null)
        {
            lock (locker)
            {
                if (instance == null)
                    instance = new ContentManager();
            }
        }

        return instance;
    }
}
