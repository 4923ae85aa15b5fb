using System.Windows;

namespace RapidTools
{
    public partial class App : Application
    {
    }
}
