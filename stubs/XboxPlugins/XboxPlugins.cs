// Stand-in for the Xbox One platform plugins (data platform, storage, streaming install, text systems, users)
// and the XboxSignInManager script. They run only on that console; GameManager starts them there alone, so
// here they do nothing.
namespace DataPlatform
{
    public static class DataPlatformPlugin { public static void InitializePlugin(int traceLevel) { } }
    public static class AchievementsManager { public static void Create() { } }
}

namespace Storage
{
    public static class StorageManager { public static void Create() { } }
}

namespace StreamingInstall
{
    public static class StreamingInstallManager { public static void Create(int traceLevel) { } }
}

namespace TextSystems
{
    public static class TextSystemsManager { public static void Create(int traceLevel) { } }
}

namespace Users
{
    public static class UsersManager { public static void Create(int traceLevel) { } }
}

public class XboxSignInManager { }
