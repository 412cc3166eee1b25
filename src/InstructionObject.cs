/// <summary>
/// One notice for the instruction banner: the localization term to show, its colour, whether it
/// holds the banner (Sticky) and whether the timer fill changes colour while it shows.
/// </summary>
public class InstructionObject
{
    public InstructionsManager.InstructionType InstructionType;
    public string NotifMessage;
    public bool Sticky;
    public bool ChangeColorEnabled;
}
