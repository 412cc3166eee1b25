/*
 * Removes a piece object on request, at once or after a delay. Any DOTween tweens on its
 * RectTransform are killed first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class StackedPieces : MonoBehaviour
{
    private RectTransform _rectTransform;
	
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void DestroyItself()
    {
        // Unity's bool conversion is false once the object is destroyed, so a second call does
        // nothing.
        if (this)
        {
            // Kills the tweens first so none keep running on a transform that is about to be
            // destroyed.
            DOTween.Kill(RectTransform);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A coroutine, so it runs only when started with StartCoroutine.
    /// </summary>
    public IEnumerator DestroyItself(float delay)
    {
        yield return new WaitForSeconds(delay);
        DestroyItself();
    }

    public RectTransform RectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
        set { _rectTransform = value; }
    }
}
