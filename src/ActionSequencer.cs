/*
 * Builds DOTween sequences that run a list of callbacks in order, optionally with waits between
 * them, and reports whether the latest sequence is still running. Both CreateSequence overloads
 * follow the same steps: set the playing flag, replace the stored sequence, tag it when an id is
 * given, and on completion clear the flag before calling the caller's onComplete. Kill clears the
 * flag and kills the stored sequence, so it reaches only the most recently created one. Log
 * prefixes every message with the current id.
 */
using System;
using DG.Tweening;

public class ActionSequencer
{
    private bool _isPlaying;
    public bool IsPlaying
    {
        get
        {
            return _isPlaying;
        }
    }

    private string _sequenceID = String.Empty;
    public string SequenceId
    {
        get
        {
            return _sequenceID;
        }
    }

    /// <summary>
    /// Each CreateSequence call overwrites this, so an earlier sequence can no longer be reached or
    /// killed through this object.
    /// </summary>
    private Sequence sequene;

    public Sequence CreateSequence(Action[] actions, Action onComplete, string id = "")
    {
        _isPlaying = true;
        sequene = DOTween.Sequence();
        
        // With an empty id, _sequenceID keeps its previous value and the tween gets no id.
        if (!String.IsNullOrEmpty(id))
        {
            _sequenceID = id;
            sequene.SetId(_sequenceID);
        }
        sequene.OnKill(OnSequenceKill);

        for (int i = 0; i < actions.Length; i++)
        {
            // A fresh local per iteration gives each callback its own action; capturing the loop
            // index instead would read actions[actions.Length] once the callbacks fire.
            Action _act = actions[i];
            sequene.AppendCallback(() =>
            {
                _act();
            });
        }
        // The flag is cleared first, so onComplete already sees IsPlaying as false and can start a
        // new sequence.
        sequene.OnComplete(() =>
        {
            SequenceComplete();
            onComplete();
        });
        return sequene;
    }

    private void SequenceComplete()
    {
        _isPlaying = false;
        Log("SequenceComplete... ");
    }


    public Sequence CreateSequence(SequenceActionData[] actions, Action onComplete, string id = "")
    {
        _isPlaying = true;
        sequene = DOTween.Sequence();

        if (!String.IsNullOrEmpty(id))
        {
            _sequenceID = id;
            sequene.SetId(_sequenceID);
        }
        sequene.OnKill(OnSequenceKill);

        for (int i = 0; i < actions.Length; i++)
        {
            Action act = actions[i].Action;
            // The wait goes before its callback: an interval of 0.5 on the second entry runs it
            // half a second after the first, while zero or negative adds no wait.
            if (actions[i].appendInterval > 0)
            {
                sequene.AppendInterval(actions[i].appendInterval);
            }

            sequene.AppendCallback(() => { act(); });
        }
        sequene.OnComplete(() =>
        {
            SequenceComplete();
            onComplete();
        });
        return sequene;
    }

    private void OnSequenceKill()
    {
        Log("Sequence Killed... ");
    }

    private void Log(string s)
    {
        Util.Log("ActionSequence ID: " + SequenceId + " - " + s);
    }

    public void Kill()
    {
        // DOTween's Kill does not run OnComplete by default, so the flag is cleared here directly.
        SequenceComplete();
        sequene.Kill();
    }
}
