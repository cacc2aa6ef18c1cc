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
        /// An empty list while building the view model is reported as no free goods in stock, any
        /// other error by its own message. The page navigates back before the message box shows.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataContext = new PosilkaViewModel();
            }
            catch (Exception ex)
            {

                if (NavigationService != null) NavigationService.GoBack();

               MessageBox.Show(ex is InvalidOperationException ? "Нет свободного товара на складе!" : ex.Message);
            }
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            if (NavigationService != null) NavigationService.GoBack();
        }
    }
}
