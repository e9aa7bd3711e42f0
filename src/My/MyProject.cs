using Microsoft.VisualBasic.Devices;

namespace @base.My
{
    /// <summary>
    /// The Visual Basic "My" object that the converted code calls.
    /// </summary>
    internal static class MyProject
    {
        internal static Computer Computer { get; } = new Computer();
    }
}
