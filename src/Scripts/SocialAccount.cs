/// <summary>
/// Lists four social networks: Facebook is 0, then Twitter, Instagram and Snapchat.
/// </summary>
public enum SocialAccount
{
    Facebook,
    Twitter,
    Instagram,
    Snapchat
}
