/*
 * Unity component whose Start method is empty, so it does no work.
 */
using UnityEngine;

[System.Serializable]
public class PerformanceTweak : MonoBehaviour
{
    public void Start()
    {
    }
}
