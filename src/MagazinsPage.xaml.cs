using System.Windows;
using System.Windows.Controls;
using WpfPostgresql.ViewModel;

namespace WpfPostgresql
{
    /// <summary>
    /// Логика взаимодействия для MagazinsPage.xaml
    /// </summary>
    public partial class MagazinsPage : Page
    {
        public MagazinsPage()
        {
            InitializeComponent();
            DataContext = new MagazinsViewModel();
        }
       

        private void AcceptBtnClick(object sender, RoutedEventArgs e)
        {
            // Null when the page is not hosted in a navigation frame. Click runs before the
            // button's AcceptCommand accepts the parcel; going back lets the next visit load fresh
            // lists.
            if (NavigationService != null)
                NavigationService.GoBack();
        }

        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assigning ItemsSource directly replaces the XAML binding with the collection current
            // at this moment.
            TovarList.ItemsSource = ((MagazinsViewModel)DataContext).TovarInMagaz;
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            TovarList.ItemsSource = ((MagazinsViewModel)DataContext).TovarInMagaz;
        }
    }
}
