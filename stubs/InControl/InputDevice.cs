// Stand-in for the InControl input library: a gamepad device (placeholder, filled in by the InControl stand-in).
namespace InControl
{
    public class InputDevice { }
    public abstract class BindingSource { }
    public class BindingListenOptions { }
}
