/*
 * Holds shared names: enum members whose names serve as PlayerPrefs keys, analytics labels and
 * screen names, and the kinds of map objects.
 */
namespace GameConfig
{
    // Playprefs store
    public enum NamePrefabs
    {
        /// <summary>
        /// The keys are the member names, so renaming a member loses its saved value. LevelVersion
        /// is joined with a level number, giving keys such as LevelVersion3.
        /// </summary>
        RemoveAds, Level, LevelVersion, LevelPass, UnlimitedCheckpoint, Skip, LastCheckpoint,
        // save player name, feed name, facebook avatar url
        PlayerName, feedName, avatarFBUrl,
        LevelSelected,
        PushServerTime, // Thời gian đẩy dữ liệu
        Coin, Heart, Times, Rated, IDVersion, isStory, IsFirstGame, OffMusic, OffSound, FB_Logged, IDFriendsInvited, Comic,
    }
    //Analytic
    public class Analytic
    {
        public static string category = "Game Scene";
        /// <summary>
        /// Level labels get a number appended, e.g. unlock_level_6 when level 6 unlocks.
        /// </summary>
        public static string label_Unlock = "unlock_level_";
        public static string label_Video = "watch_video_ads";
        public static string label_RemoveAds = "remove_ads";
        public static string label_Unlimit = "unlimit_checkpoint";
        public static string label_Skip = "skip_level";
        public static string label_FB_login = "fb_login";
        public static string label_FB_logout = "fb_logout";
        public static string label_Invite = "fb_invite_friends";
        public static string label_Played_friends = "played_friends";
        public static string label_Rate = "rate_game";
        public static string label_Die = "player_die_level_";
        public static string label_Share_Request = "fb_share_request";
        public static string label_Share_Successful = "fb_share_successful";

        public static int value = 1;

        public static string MapScene = "Map Scene";
        public static string HomeScene = "Home Scene";
        /// <summary>
        /// Joined with the 1-based level number, e.g. "Play Scene - Level 5" for idlevel 4.
        /// </summary>
        public static string MainScene = "Play Scene - Level ";
    }
    //DetailMap
    public class DetailMap
    {
        public enum TypeObjectMap
        {
            Ground, Obstacle, Item, CheckPoint, Progress, Deco
        }
    }
}
