// Stand-in for Unity's Standard Assets cross-platform input (not that package): ThowDamge only names
// the namespace.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager { }
}
