/*
 * Backs a parcel list with a detail panel: the constructor loads every parcel from Databases,
 * selects the first and fills the details for it. Setting SelectedPosilka raises its change and
 * then calls Refresh, which reloads the goods, the driver name and the shop text through three
 * Databases lookups keyed by the parcel's ID. Each detail setter raises PropertyChanged so that
 * bound views update.
 */
using System.Linq;
using WpfPostgresql.Model;
using static WpfPostgresql.Model.Databases;
using System.ComponentModel;
using System.Collections.ObjectModel;
namespace WpfPostgresql.ViewModel
{
    class PosilkasListViewModel:INotifyPropertyChanged
    {
        public ObservableCollection<Posilka> Posilkas { get; set; }
        private string _selectedVoditelName;
        public string SelectedVoditelName
        {
            get
            {
                return  _selectedVoditelName;
            }
            set
            {
                _selectedVoditelName = value;
                RaisePropertyChanged("SelectedVoditelName");
            }
        }
        private string _selectedMagazName;
        public string SelectedMagazName
        {
            get
            {
                return _selectedMagazName;
            }
            set
            {
                _selectedMagazName = value;
                RaisePropertyChanged("SelectedMagazName");
            }
        }

        private ObservableCollection<Tovar> _tovarFromPosilka;
        public ObservableCollection<Tovar> TovarFromPosilka { get
        {
            return _tovarFromPosilka;
        } 
        set 
        {
            _tovarFromPosilka = value;
            RaisePropertyChanged("TovarFromPosilka");
        }
        }
        private Posilka _selectedPosilka;
        public Posilka SelectedPosilka 
        {
            get
            {
                return _selectedPosilka;
            }
            set
            {
                _selectedPosilka = value;
                RaisePropertyChanged("SelectedPosilka");
                // Refresh runs after the change event, so views see the new selection before its
                // detail properties change.
                Refresh();
            }
        }
        public PosilkasListViewModel()
        {
          
            Posilkas = new ObservableCollection<Posilka>(Databases.GetPosilkas());
            // With no parcels, the selection and every detail property stay null.
            if (Posilkas.Count != 0)
            {
                // This sets the backing field so the setter's Refresh does not run; the explicit
                // call below loads the details once.
                _selectedPosilka = Posilkas.First();
                Refresh();

            }
            
        }
        public void Refresh()
        {
            // Nothing to load when the list clears its selection.
            if (SelectedPosilka == null)
                return;
            // Each refresh replaces the goods collection instead of editing it, so the setter's
            // change event is what makes the view rebind.
            TovarFromPosilka = new ObservableCollection<Tovar>(Databases.GetTovarListByPosilkaId(SelectedPosilka.ID));
            SelectedVoditelName = Databases.GetVoditelByPosilkaId(SelectedPosilka.ID).Name;
            Magaz magaz = Databases.GetMagazinByPosilkaId(SelectedPosilka.ID);
            // The shop text joins the name and the address with one space, so a name "A" and an
            // address "B" give "A B".
            SelectedMagazName = magaz.Name+" "+magaz.Address;

        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
