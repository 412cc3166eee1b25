// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.ReorderableListElement: marks a child of a ReorderableList as draggable (while enabled) and remembers its list.
namespace UnityEngine.UI.Extensions
{
    public class ReorderableListElement : MonoBehaviour
    {
        private ReorderableList _reorderableList;

        /// <summary>Binds the element to the list it now belongs to (ReorderableList.Drag rebinds it on a drop).</summary>
        public void Init(ReorderableList reorderableList)
        {
            _reorderableList = reorderableList;
        }
    }
}
