using System.Windows;

namespace WordToImage
{
    public partial class App : Application
    {
    }
}
