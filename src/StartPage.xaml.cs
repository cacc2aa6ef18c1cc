/*
 * Serves as the start menu: each of the four button handlers sends the hosting frame to another
 * page by a relative URI.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WpfPostgresql
{
    /// <summary>
    /// Логика взаимодействия для StartPage.xaml
    /// </summary>
    public partial class StartPage : Page
    {
        public StartPage()
        {
            InitializeComponent();

            
        }

        private void SkladClick(object sender, RoutedEventArgs e)
        {
            // NavigationService is null while the page is not hosted in a frame or navigation
            // window, so this check keeps a click from throwing.
            if (NavigationService!=null) {NavigationService.Navigate(new Uri("/SkladPage.xaml", UriKind.Relative));
            }
        }

        private void MagazinsClick(object sender, RoutedEventArgs e)
        {
            if (NavigationService!=null)
            {
                NavigationService.Navigate(new Uri("/MagazinsPage.xaml", UriKind.Relative));
            }
        }

        private void NewPosilkaClick(object sender, RoutedEventArgs e)
        {
            if (NavigationService != null)
            {
                // PosilkaPage builds its view model on load and navigates back by itself when that
                // fails, so this navigation can return straight to this page.
                NavigationService.Navigate(new Uri("/PosilkaPage.xaml", UriKind.Relative));
            }
        }

        private void PosilkalistClick(object sender, RoutedEventArgs e)
        {
            if (NavigationService != null)
            {
                NavigationService.Navigate(new Uri("/PosilkasList.xaml", UriKind.Relative));
            }
        }
    }
}
