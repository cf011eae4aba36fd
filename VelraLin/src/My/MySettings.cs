namespace VelraLin.My
{
    /// <summary>The project's My.Settings class (it defines no settings); MySettingsProperty hands out its shared instance.</summary>
    internal sealed partial class MySettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly MySettings defaultInstance = (MySettings)Synchronized(new MySettings());

        public static MySettings Default
        {
            get { return defaultInstance; }
        }
    }
}
