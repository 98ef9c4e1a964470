using UnityEngine;

[System.Serializable]
public class markSection
{
    // this class holds all the data needed to create a mesh section, and store it for reuse later
    public Vector3 pos;
    public Vector3 normal;
    public Vector4 tangent;
    public Vector3 posl;
    public Vector3 posr;
    public float intensity;
    public int lastIndex;

    /// <summary>
    /// The vectors start at zero. intensity and lastIndex keep their default 0 until set.
    /// </summary>
    public markSection()
    {
        pos = Vector3.zero;
        normal = Vector3.zero;
        tangent = Vector4.zero;
        posl = Vector3.zero;
        posr = Vector3.zero;
    }
}
