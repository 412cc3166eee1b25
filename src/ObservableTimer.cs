/*
 * A MonoBehaviour whose Start and Update are empty.
 */
using UnityEngine;

public class ObservableTimer : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
