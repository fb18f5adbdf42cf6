// Stand-in for the Android app's BuildConfig class, whose static fields NativeConnect reads.
namespace Android
{
    public static class BuildConfig
    {
        public static int GAME_CHANNEL_ID = 1;
        public static bool SDK_CHANGE_ACCOUNT = true;
    }
}
