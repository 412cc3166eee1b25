/// <summary>
/// Holds an achievement's title, with a description kept in a private field.
/// </summary>
public class AchievementInfo {
    string _title;

    public string Title { get { return _title; } set { _title = value; } }

    string _description;

}
