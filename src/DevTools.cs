using UnityEngine;
using UnityEngine.UI;


public class DevTools : MonoBehaviour
{
    /// <summary>
    /// Turns its own object off as soon as it wakes, so these tools never show unless something
    /// enables them again.
    /// </summary>
    void Awake() {
        gameObject.SetActive(false);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
