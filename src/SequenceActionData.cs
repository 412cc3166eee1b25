using System;

/// <summary>
/// One step for ActionSequencer: the action to run and the pause before it (none when zero or less).
/// </summary>
[Serializable]
public class SequenceActionData
{
    public Action Action;
    public float appendInterval;
}
