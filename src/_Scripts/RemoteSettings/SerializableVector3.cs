/*
 * Holds a Vector3's three components in a struct marked serializable, with implicit conversions
 * both ways so it can be passed where a Vector3 is expected.
 */
using System;
using UnityEngine;

[System.Serializable]
public struct SerializableVector3
{
    public float x;
    public float y;
    public float z;

    public SerializableVector3(float rX, float rY, float rZ)
    {
        this.x = rX;
        this.y = rY;
        this.z = rZ;
    }

    /// <summary>
    /// For example, x=1, y=2, z=3 prints as "[1, 2, 3]".
    /// </summary>
    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}]", x, y, z);
    }

    public static implicit operator Vector3(SerializableVector3 rValue)
    {
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }

    public static implicit operator SerializableVector3(Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}
