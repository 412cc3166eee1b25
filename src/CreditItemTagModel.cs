/*
 * Holds the image URL and text that CreditItemTagView shows.
 */
using SimpleJSON;

public class CreditItemTagModel
{
    public string ImgUrl;
    public string Content;
}
