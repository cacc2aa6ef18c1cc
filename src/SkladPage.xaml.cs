/*
 * Page that creates a new SkladViewModel as its DataContext, so the XAML bindings of the page
 * resolve against that view model.
 */
using System.Windows;
using System.Windows.Controls;
using WpfPostgresql.Model;
using WpfPostgresql.ViewModel;

namespace WpfPostgresql
{
    /// <summary>
    /// Interaction logic for SkladPage.xaml
    /// </summary>
    public partial class SkladPage : Page
    {
        public SkladPage()
        {
            InitializeComponent();
            this.DataContext = new SkladViewModel();
            
        }
    }
}
