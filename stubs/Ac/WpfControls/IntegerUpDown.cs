// Stand-in for the maker's WPF controls library (Ac.WpfControls): the integer spin box the program names. The
// program only creates one (to load the library before XAML is parsed); nothing else of it is called.
using System.Windows.Controls;

namespace Ac.WpfControls
{
    public class IntegerUpDown : Control
    {
    }
}
