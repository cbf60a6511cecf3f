// Stand-in for WPF's System.Windows.Input.Keyboard (PresentationCore), which Mono does not have.
// WPF keeps no keyboard state here, so no key reads as down.
namespace System.Windows.Input
{
    public static class Keyboard
    {
        public static bool IsKeyDown(Key key)
        {
            return false;
        }
    }
}
