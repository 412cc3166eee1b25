/*
 * Exposes pick-up and drop handlers that take a reorderable list's event struct.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class PickUp : MonoBehaviour {

    public void PickUpPiece(ReorderableList.ReorderableListEventStruct eventStruct) {
    }

    public void DropPiece(ReorderableList.ReorderableListEventStruct eventStruct) {
    }
}
