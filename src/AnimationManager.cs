/*
 * Keeps reusable pools of hidden piece copies and plain images, parented under one container, and
 * plays short move-and-fade animations with them so the real board pieces stay where they are.
 * Each animation takes an object from its pool, sets its code or sprite, and runs the caller's
 * init callback before anything moves. It shows the object when its tween starts and, once the
 * caller's completion callback has run, hides it and puts it back in the pool. Awake must build
 * the pool lists before Start fills them with three of each. A separate list keeps stacked-piece
 * objects until the whole list is destroyed at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationManager : MonoBehaviour
{
    /// <summary>
    /// A piece is either in the available list or the used list: GetAvailableAnimatingPiece moves
    /// it to used and RecyclePiece moves it back, so recycling the same piece twice would list it
    /// twice as available.
    /// </summary>
    List<PieceScript> AvailableAnimatingPieces;
    List<PieceScript> UsedAnimatingPieces;

    /// <summary>
    /// The image pool works like the piece pool, but a newly created image is not added to the used
    /// list; it joins the pool only when RecycleImage adds it to the available list.
    /// </summary>
    List<Image> AvailableAnimatingImages;
    List<Image> UsedAnimatingImages;

    private RectTransform _container;

    /// <summary>
    /// Created lazily on the first CacheStackedPieces call, so it stays null until something is
    /// cached.
    /// </summary>
    private List<StackedPieces> cachedStackedPieces;

    private static AnimationManager _instance;

    public static AnimationManager Instance
    {
        get
        {
            // Unity's overloaded null check also catches a destroyed manager, so a new lookup runs
            // after the old one is gone.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AnimationManager>();
            }
            return _instance;
        }

        set
        {
            _instance = value;
        }
    }

    public RectTransform Container
    {
        get
        {
            if (_container == null)
            {
                // Looked up by object name on first use. Every animating piece and image is
                // parented here, so this object must exist before Start runs.
                _container = GameObject.Find("_Dynamic").GetComponent<RectTransform>();
            }
            return _container;
        }

        set
        {
            _container = value;
        }
    }

    void Awake()
    {
        UsedAnimatingPieces = new List<PieceScript>();
        AvailableAnimatingPieces = new List<PieceScript>();

        UsedAnimatingImages = new List<Image>();
        AvailableAnimatingImages = new List<Image>();
    }

    // Use this for initialization
    void Start()
    {
        // Pre-creates three pieces and three images; later requests beyond these create more on
        // demand, and the pools never shrink.
        for (var i = 0; i < 3; i++)
        {
            AvailableAnimatingImages.Add(CreateAnimatingImage(i));
            AvailableAnimatingPieces.Add(CreateAnimatingPiece(i));
        }
    }

    Image CreateAnimatingImage(int i = 0)
    {
        Image animatingImage = null;
        var go = Instantiate(Overlord.PrefabData.ItemImagePrefab);
        go.name = "AnimatingImage_" + i;
        animatingImage = go.GetComponent<Image>();
        // Raycasts are off so an animating copy never blocks taps or drags meant for the real UI
        // below it.
        animatingImage.raycastTarget = false;
        animatingImage.transform.SetParent(Container);
        animatingImage.gameObject.SetActive(false);
        return animatingImage;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public PieceScript CreateAnimatingPiece(int i = 0)
    {
        PieceScript animatingPS = null;
        var go = Instantiate(Overlord.PrefabData.PiecePrefab);
        go.name = "AnimatingPiece_" + i;
        animatingPS = go.GetComponent<PieceScript>();
        animatingPS.ImageComponent.raycastTarget = false;
        animatingPS.RectTransform.SetParent(Container);
        // Animating copies only play animations, so they cannot be dragged like board pieces.
        animatingPS.IsDraggable = false;
        animatingPS.Hide();
        return animatingPS;
    }

    public PieceScript GetAvailableAnimatingPiece()
    {
        Log("GetAvailableAnimatingPiece...");

        PieceScript animatingPiece = null;

        if (AvailableAnimatingPieces.Count > 0)
        {
            Log("Use existing OLD Animating Piece in cache....");
            // Takes the last entry, so the most recently recycled piece is reused first.
            animatingPiece = AvailableAnimatingPieces[AvailableAnimatingPieces.Count - 1];
            AvailableAnimatingPieces.Remove(animatingPiece);
            UsedAnimatingPieces.Add(animatingPiece);
        }
        else
        {
            Log("Creating NEW Animating Piece in cache....");
            animatingPiece = CreateAnimatingPiece();
            UsedAnimatingPieces.Add(animatingPiece);
        }

        return animatingPiece;
    }

    public void RecyclePiece(PieceScript animatingPiece)
    {
        Log("Cache piece: " + Util.LogCardNumberAndColor(animatingPiece.PieceCode));

        UsedAnimatingPieces.Remove(animatingPiece);
        AvailableAnimatingPieces.Add(animatingPiece);
    }

    void Log(object obj)
    {
        Util.Log("AnimationManager " + obj);
    }

    /// <summary>
    /// The coroutine runs on this component, so it follows this object's lifetime rather than the
    /// caller's.
    /// </summary>
    public void Animate(IEnumerator animateEnumerator)
    {
        StartCoroutine(animateEnumerator);
    }

    /// <summary>
    /// Coroutine version: it only waits and starts the move when driven, for example through
    /// Animate. After delay seconds it moves a copy of the piece from startPosition to endPosition.
    /// Only the source piece's code is read; its position and scale are not.
    /// </summary>
    public IEnumerator StartAnimateDiscard(PieceScript pieceScript, Vector3 scale, Vector3 startPosition,
        Vector3 endPosition, float delay, Action Init = null, Action onStart = null, Action onComplete = null)
    {
        // Runs before the null check, so it also happens when no piece is given; in that case no
        // callback ever fires.
        Overlord.Instance.FrameRateManager.SetFrameRateToMax();

        if (pieceScript != null)
        {
            var AnimatingPiece = GetAvailableAnimatingPiece();

            AnimatingPiece.PieceCode = pieceScript.PieceCode;
            AnimatingPiece.RectTransform.localScale = scale;
            // Kept hidden through the delay; the tween's start callback is the first place it is
            // shown.
            AnimatingPiece.Hide();

            if (Init != null)
            {
                Init();
            }

            yield return new WaitForSeconds(delay);

            Util.AnimatePiece(AnimatingPiece, startPosition, endPosition, 0.5f, 0f, delegate
            {
                AnimatingPiece.Show();
                if (onStart != null)
                {
                    onStart();
                }
            }, delegate
            {
                if (onComplete != null)
                {
                    onComplete();
                }
                AnimatingPiece.Hide();
                RecyclePiece(AnimatingPiece);
            });
        }
    }

    /// <summary>
    /// Same animation without the wait. Init runs at once, before the tween begins.
    /// </summary>
    public void StartAnimateDiscard(PieceScript pieceScript, Vector3 scale, Vector3 startPosition,
        Vector3 endPosition, Action Init = null, Action OnStart = null, Action OnComplete = null)
    {
        Overlord.Instance.FrameRateManager.SetFrameRateToMax();

        if (pieceScript != null)
        {
            var AnimatingPiece = GetAvailableAnimatingPiece();

            AnimatingPiece.PieceCode = pieceScript.PieceCode;
            AnimatingPiece.RectTransform.localScale = scale;
            AnimatingPiece.Hide();

            if (Init != null)
            {
                Init();
            }

            Util.AnimatePiece(AnimatingPiece, startPosition, endPosition, 0.5f, 0f, delegate
            {
                AnimatingPiece.Show();
                if (OnStart != null)
                {
                    OnStart();
                }
            }, delegate
            {
                // If OnComplete throws, the exception is logged and the piece below is still
                // hidden and returned to the pool.
                try
                {
                    if (OnComplete != null)
                    {
                        OnComplete();
                    }
                }
                catch (Exception e)
                {
                    Util.LogError(e);
                }

                AnimatingPiece.Hide();
                RecyclePiece(AnimatingPiece);
            });
        }
    }

    /// <summary>
    /// Plays an exchange in place. A copy showing ownedPieceValue rises by the piece's preferred
    /// height while fading out. It then turns into exchangedPieceValue and comes back down while
    /// fading in, before it is recycled.
    /// </summary>
    public void AnimateSwap(PieceScript pieceScript, int ownedPieceValue, int exchangedPieceValue,
        Action Init = null, Action OnStart = null, Action OnComplete = null)
    {
        Overlord.Instance.FrameRateManager.SetFrameRateToMax();

        if (pieceScript != null)
        {
            var AnimatingPiece = GetAvailableAnimatingPiece();

            // Starts at full scale and exactly over the source piece, whatever its last pooled
            // state was.
            AnimatingPiece.PieceCode = ownedPieceValue;
            AnimatingPiece.RectTransform.localScale = Vector3.one;
            AnimatingPiece.Hide();
            AnimatingPiece.RectTransform.position = pieceScript.RectTransform.position;
            if (Init != null)
            {
                Init();
            }

            // Only the alpha target changes; the current RGB is kept, so tinted pieces fade
            // without shifting colour.
            AnimatingPiece.ImageComponent.DOColor(new Color(AnimatingPiece.ImageComponent.color.r,
                    AnimatingPiece.ImageComponent.color.g, AnimatingPiece.ImageComponent.color.b, 0), 0.5f);

            AnimatingPiece.TextDisplay.DOColor(new Color(AnimatingPiece.TextDisplay.color.r,
                    AnimatingPiece.TextDisplay.color.g, AnimatingPiece.TextDisplay.color.b, 0), 0.5f);

            // The layout height is added straight to a world position. For example, at y 100 with
            // preferredHeight 80 the copy goes to y 180 and back to 100.
            Util.AnimatePiece(AnimatingPiece, pieceScript.RectTransform.position,
                pieceScript.RectTransform.position +
                pieceScript.LayoutElement.preferredHeight * Vector3.up, 0.5f, 0f, delegate
                {
                    AnimatingPiece.Show();
                    if (OnStart != null)
                    {
                        OnStart();
                    }
                }, delegate
                {
                    // Colour is read when the rise ends, while alpha is near 0, so this restores
                    // the same RGB at alpha 1.
                    AnimatingPiece.ImageComponent.DOColor(new Color(AnimatingPiece.ImageComponent.color.r,
                        AnimatingPiece.ImageComponent.color.g, AnimatingPiece.ImageComponent.color.b, 1), 0.5f)
                        .SetDelay(0.2f);

                    AnimatingPiece.TextDisplay.DOColor(new Color(AnimatingPiece.TextDisplay.color.r,
                        AnimatingPiece.TextDisplay.color.g, AnimatingPiece.TextDisplay.color.b, 1), 0.5f).SetDelay(
                        0.2f);
                    // The 0.2 passed here matches the SetDelay(0.2f) on both fade-ins, so the
                    // return move and the fade-in start together.
                    Util.AnimatePiece(AnimatingPiece,
                        pieceScript.RectTransform.position +
                        pieceScript.LayoutElement.preferredHeight * Vector3.up,
                        pieceScript.RectTransform.position, 0.5f, 0.2f, delegate
                        {
                            // The code switches only when the return leg starts, while the copy is
                            // still faded, so the change is hard to see.
                            AnimatingPiece.PieceCode = exchangedPieceValue;
                        }, delegate
                        {
                            try
                            {
                                if (OnComplete != null)
                                {
                                    OnComplete();
                                }
                            }
                            catch (Exception e)
                            {
                                Util.LogError(e);
                            }

                            AnimatingPiece.Hide();
                            RecyclePiece(AnimatingPiece);
                        });
                });
        }
    }

    /// <summary>
    /// Moves a pooled image showing sprite from start to end over one second. The indexInArray
    /// parameter is not read.
    /// </summary>
    public void AnimateImage(Vector3 startPosition, Vector3 endPosition, Sprite sprite, int indexInArray,
        Action onInitAction = null, Action onStartAction = null, Action onCompleteAction = null)
    {
        Image availableImage = GetAvailableImage();

        availableImage.sprite = sprite;
        // Kept inactive until the tween's start callback, so the image cannot flash at its old
        // position first.
        availableImage.gameObject.SetActive(false);

        if (onInitAction != null)
        {
            onInitAction();
        }

        Util.AnimateImage(availableImage, startPosition, endPosition, 1f, delegate
        {
            availableImage.gameObject.SetActive(true);
            if (onStartAction != null)
            {
                onStartAction();
            }
        }, delegate
        {
            // A throwing callback is logged and the image is still deactivated and recycled.
            try
            {
                if (onCompleteAction != null)
                {
                    onCompleteAction();
                }
            }
            catch (Exception e)
            {
                Util.LogError(e);
            }

            availableImage.gameObject.SetActive(false);
            RecycleImage(availableImage);
        });
    }

    private void RecycleImage(Image availableImage)
    {
        // Clearing the sprite means a pooled image holds no reference to the last sprite it
        // showed.
        availableImage.sprite = null;
        Log("Cache image: " + availableImage);

        UsedAnimatingImages.Remove(availableImage);
        AvailableAnimatingImages.Add(availableImage);
    }

    private Image GetAvailableImage()
    {
        Image animatingImage = null;

        if (AvailableAnimatingImages.Count > 0)
        {
            Log("Existing OLD Animating Image in stack....");
            animatingImage = AvailableAnimatingImages[AvailableAnimatingImages.Count - 1];
            AvailableAnimatingImages.Remove(animatingImage);
            UsedAnimatingImages.Add(animatingImage);
        }
        else
        {
            Log("Creating NEW Animating Image in stack....");
            animatingImage = CreateAnimatingImage();
        }

        return animatingImage;
    }

    #region Animating Stacked Pieces

    /// <summary>
    /// Stacked pieces are only collected here; nothing is destroyed until ResetCachedStackedPieces
    /// runs.
    /// </summary>
    public void CacheStackedPieces(StackedPieces sp)
    {
        if (cachedStackedPieces == null)
        {
            cachedStackedPieces = new List<StackedPieces>();
        }
        cachedStackedPieces.Add(sp);
    }

    public void ResetCachedStackedPieces()
    {
        // Does nothing when no pieces were ever cached or the list is already empty.
        if (cachedStackedPieces != null && cachedStackedPieces.Count > 0)
        {
            for (int i = 0; i < cachedStackedPieces.Count; i++)
            {
                cachedStackedPieces[i].DestroyItself();
            }
            // Cleared after the loop, so the same objects are not destroyed again on the next
            // reset.
            cachedStackedPieces.Clear();
        }
    }

    #endregion
}
