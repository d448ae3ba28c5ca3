// Stand-in for Unity namespaces the scripts import but use nothing from: UnityEngine.Networking, UnityEngine.Profiling, TMPro (not the real packages).
namespace UnityEngine.Networking { internal static class NetworkingNamespaceMarker { } }
namespace UnityEngine.Profiling { internal static class ProfilingNamespaceMarker { } }
namespace TMPro { internal static class TMProNamespaceMarker { } }
