using System.Windows;

namespace CalriNia
{
    public partial class App : Application
    {
    }
}
