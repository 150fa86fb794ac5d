/*
 * Holds one store item's RVCounter count and Locked flag as a serializable value.
 */
using System;

[Serializable]
public struct StoreItemData
{
    public int RVCounter;
    public bool Locked;
}
