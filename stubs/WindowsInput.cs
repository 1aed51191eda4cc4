// Stand-in for the namespaces of the InputSimulator package, which no registry serves here: PDFControl
// imports them and calls nothing of them.
namespace WindowsInput
{
    public class InputSimulator { }
}

namespace WindowsInput.Native
{
    public enum VirtualKeyCode { }
}
