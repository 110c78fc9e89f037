// Stand-ins for namespaces that the scripts import but whose members they never call: the
// platform SDK's (Virtualis.Communication, Virtualis.PatientManager.Result,
// Virtualis.Device.Platform.Internal), LorreNix.Core.Extensions and UserCenterSpace. Empty.
namespace Virtualis.Communication
{
    internal static class Placeholder
    {
    }
}

namespace Virtualis.PatientManager.Result
{
    internal static class Placeholder
    {
    }
}

namespace Virtualis.Device.Platform.Internal
{
    internal static class Placeholder
    {
    }
}

namespace LorreNix.Core.Extensions
{
    internal static class Placeholder
    {
    }
}

namespace UserCenterSpace
{
    internal static class Placeholder
    {
    }
}
