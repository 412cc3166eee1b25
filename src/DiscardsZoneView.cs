using System;
using Bugsnag;
using UnityEngine;

public class DiscardsZoneView : MonoBehaviour
{
	/// <summary>
	/// Raised by the view; DiscardsZone.Awake subscribes to it and forwards it to GameGUI.
	/// </summary>
	public Action<PieceScript> SendRequestDiscard;
	
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
