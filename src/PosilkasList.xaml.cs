/*
 * Shows the parcels list page, binding it to a PosilkasListViewModel that the constructor creates
 * once the XAML is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using WpfPostgresql.ViewModel;

namespace WpfPostgresql
{
    /// <summary>
    /// Логика взаимодействия для PosilkasList.xaml
    /// </summary>
    public partial class PosilkasList : Page
    {
        public PosilkasList()
        {
            InitializeComponent();

            DataContext = new PosilkasListViewModel();
        }
    }
}
