/// <summary>
/// App-link tags: the login answer's ads data maps each tag to one of these actions
/// (Overlord.AppLinkTagsActionsDictionary), and an opened app link is matched against the tags.
/// </summary>
public static class SchemeTag
{
    public enum TagActions { REWARD, FB_INVITE_INSTALL, FB_INVITE, ADS_INSTALL }
}
