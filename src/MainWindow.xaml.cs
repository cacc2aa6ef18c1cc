/*
 * Page with one button handler that sends the hosting navigation service to StartPage.xaml by a
 * relative URI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Npgsql;
using System.Windows.Threading;
using WpfPostgresql.ViewModel;
using static WpfPostgresql.Model.Databases;
using WpfPostgresql.Model;

namespace WpfPostgresql
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Page
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // NavigationService is null when the page is not hosted in a Frame or
            // NavigationWindow, and the click then does nothing.
            if(NavigationService != null)
                NavigationService.Navigate(new Uri("/StartPage.xaml", UriKind.Relative));
        }
    }
}
