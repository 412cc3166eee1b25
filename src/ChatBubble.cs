/*
 * A clickable speech bubble. UpdateMessage starts a coroutine on Overlord's instance. That
 * coroutine sizes the text box by message length, sets the text and waits one frame. It then shows
 * the bubble, runs fade calls, scales the background up from zero, and queues a DOTween sequence
 * that fades and hides the bubble after DataValues.CHAT_BUBBLE_DISPLAY_TIME. The _visible flag is
 * set by Show and cleared by the fade-out callback or Hide, and it blocks new messages while a
 * bubble is up. A click is forwarded to GameGUI's chat button action.
 */
using System.Collections;
using DG.Tweening;
using RektTransform;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChatBubble : MonoBehaviour, IPointerClickHandler
{
    public Image BackgroundImage;
    public TextMeshProUGUI MessageDisplay;
    /// <summary>
    /// Filled lazily by MessageDisplayContentSizeFitter from MessageDisplay's GameObject on first
    /// read.
    /// </summary>
    private ContentSizeFitter _contentSizeFitter;

    private string _message;

    public string Message
    {
        get => _message;
        set
        {
            _message = value;
            MessageDisplay.text = _message;
        }
    }

    public ContentSizeFitter MessageDisplayContentSizeFitter
    {
        get
        {
            if (_contentSizeFitter == null)
            {
                _contentSizeFitter = MessageDisplay.GetComponent<ContentSizeFitter>();
            }

            return _contentSizeFitter;
        }
        set => _contentSizeFitter = value;
    }

    private bool _visible;

    /// <summary>
    /// The bubble starts with zeroed fade calls and hidden, so the first UpdateText begins from
    /// that state.
    /// </summary>
    void Awake()
    {
        Util.FadeColor(BackgroundImage, 0f, 0f);
        Util.FadeColor(MessageDisplay, 0f, 0f);
        Hide();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    [ContextMenu("UpdateText1")]
    public void UpdateText_1()
    {
        string _data =
            "Bacon ipsum dolor amet spare ribs tea tea tea tea tea tea tea tea tea tea tea t tea tea tea tea tea tea";
        UpdateMessage(_data);
    }

    [ContextMenu("UpdateText2")]
    public void UpdateText_2()
    {
        UpdateMessage("Bacon ipsum dolor amet spare ribs !");
    }

    private DG.Tweening.Sequence _sequence;

    public void UpdateMessage(string rawMessage)
    {
        // The check on this is Unity's destroyed-object test. A message that arrives while
        // _visible is true is dropped, not queued. The coroutine belongs to Overlord's component,
        // not this one.
        if (this && !_visible)
        {
            Overlord.Instance.StartCoroutine(UpdateText(rawMessage));   
        }
    }

    public IEnumerator UpdateText(string rawMessage)
    {
        // Zero scale here lets the DOScale call below grow the background to full size over 0.1
        // seconds.
        BackgroundImage.transform.localScale = Vector3.zero;
        
        
        Log("UpdateText: " + rawMessage);

        // At 16 characters or more, the width is fixed at 215 and the text wraps. Shorter messages
        // such as "Hi!" (3 characters) let the width follow the preferred text size.
        if (rawMessage.Length >= 16)
        {
            MessageDisplayContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            MessageDisplay.rectTransform.SetWidth(215);
        }
        else
        {
            MessageDisplayContentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }

        // Messages at or beyond the max length get a fixed height of 140 instead of growing with
        // the text.
        if (rawMessage.Length >= DataValues.CHAT_RAW_MESSAGE_MAX_LENGTH)
        {
            MessageDisplayContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
            MessageDisplay.rectTransform.SetHeight(140);
        }
        else
        {
            MessageDisplayContentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        }

        
        Message = rawMessage;

        // Waiting one frame lets layout apply the new text and fit modes before the bubble is
        // shown.
        yield return null;
        
        Show();
        Util.FadeColor(BackgroundImage, 1f, .5f);
        Util.FadeColor(MessageDisplay, 1f, .5f);

        BackgroundImage.transform.DOScale(Vector3.one, 0.1f);

        // A bubble still fading out from the last message would hide this one at its end.
        if (_sequence != null)
        {
            _sequence.Kill();
        }
        _sequence = DOTween.Sequence();

        // The sequence waits for CHAT_BUBBLE_DISPLAY_TIME and then runs the fade-out calls. It
        // clears _visible at that point, so a new message is accepted during the following 0.5
        // second interval, and Hide runs at the end.
        _sequence.AppendInterval(DataValues.CHAT_BUBBLE_DISPLAY_TIME).AppendCallback(() =>
        {
            Util.FadeColor(BackgroundImage, 0f, .5f);
            Util.FadeColor(MessageDisplay, 0f, .5f);
            _visible = false;

        }).AppendInterval(.5f).AppendCallback(Hide);
    }

    public void Show()
    {
        // The null check on this lets the call return quietly if the component was destroyed, for
        // example when the sequence callback fires later.
        if (this == null)
        {
            return;
        }
        Util.ShowObject(gameObject);
        _visible = true;
    }

    public void Hide()
    {
        if (this == null)
        {
            return;
        }        
        Util.HideObject(gameObject);
        _visible = false;

    }


    void Log(object _obj)
    {
        Util.Log("Chat Bubble: " + _obj);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GameGUI.Instance.ChatButtonAction();
    }
}
