namespace Zalsabex.LastFm
{
    /// <summary>
    /// Plain field holder with no constructor, so every field stays null until the caller assigns
    /// it.
    /// </summary>
    public class UserInfo
    {
        public string Username;
        public string Name;
        public string ImageUrl;
    }
}
