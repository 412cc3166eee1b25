using System;
using Bugsnag;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class DiscardsZoneView : MonoBehaviour
{
	/// <summary>
	/// Raised by the view; DiscardsZone.Awake subscribes to it and forwards it to GameGUI.
	/// </summary>
	public Action<PieceScript> SendRequestDiscard;
	
    // A tile dropped on the discards' list is raised as a discard request.
    void Start()
    {
        GetComponent<ReorderableList>().OnElementDropped.AddListener(OnElementDropped);
    }

    void OnElementDropped(ReorderableList.ReorderableListEventStruct args)
    {
        if (args.ToList != args.FromList && args.PieceScript != null && SendRequestDiscard != null)
        {
            SendRequestDiscard(args.PieceScript);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
