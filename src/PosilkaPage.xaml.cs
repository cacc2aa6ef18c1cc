using System;
using System.Windows;
using System.Windows.Controls;
using static WpfPostgresql.Model.Databases;
using WpfPostgresql.ViewModel;

namespace WpfPostgresql
{
    /// <summary>
    /// Логика взаимодействия для PosilkaPage.xaml
    /// </summary>
    public partial class PosilkaPage : Page
    {
        public PosilkaPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any exception while building the view model is reported as no free goods in stock. The
        /// page navigates back before the message box shows.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataContext = new WpfPostgresql.ViewModel.PosilkaViewModel();
            }
            catch (Exception)
            {

                if (NavigationService != null) NavigationService.GoBack();

               MessageBox.Show("Нет свободного товара на складе!");
            }
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            if (NavigationService != null) NavigationService.GoBack();
        }
    }
}
