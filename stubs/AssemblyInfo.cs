namespace Stubs { internal static class AssemblyInfo { } }
