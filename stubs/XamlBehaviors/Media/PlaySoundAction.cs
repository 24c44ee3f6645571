// Stand-in for Microsoft.Xaml.Behaviors (not served here): the one action the program names. The program only
// creates it (to load the behaviours library before XAML is parsed); nothing else of it is called.
namespace Microsoft.Xaml.Behaviors.Media
{
    public class PlaySoundAction
    {
    }
}
