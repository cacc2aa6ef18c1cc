using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using static WpfPostgresql.Model.Databases;
using System.Collections.ObjectModel;
using WpfPostgresql.Model;

namespace WpfPostgresql.ViewModel
{
    /// <summary>
    /// Warehouse loading from the base constructor runs before this constructor body.
    /// </summary>
    class MagazinsViewModel : SkladViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<Posilka> _posilkas;
        private ObservableCollection<Tovar> _tovarInMagazs;
        private Voditel _voditelPosilki;
        private Magaz _magazPosilki;
        private Magaz _selectedMagazs;
        private Posilka _selectedPosilka;

        public ObservableCollection<Posilka> Posilkas
        {
            get { return _posilkas; }
            set { _posilkas = value; RaisePropertyChanged("Posilkas"); }
        }
        public ObservableCollection<Magaz> Magazs { get; set; }
        public ObservableCollection<Tovar> TovarInPosilka { get; set; }
        public ObservableCollection<Tovar> TovarInMagazs
        {
            get { return _tovarInMagazs; }
            set { _tovarInMagazs = value; RaisePropertyChanged("TovarInMagazs"); }
        }
        public Voditel VoditelPosilki
        {
            get { return _voditelPosilki; }
            set { _voditelPosilki = value; RaisePropertyChanged("VoditelPosilki"); }
        }
        public Magaz MagazPosilki
        {
            get { return _magazPosilki; }
            set { _magazPosilki = value; RaisePropertyChanged("MagazPosilki"); }
        }

        public Magaz SelectedMagazs
        {
            get { return _selectedMagazs; }
            // Setting this reloads the shop's goods at once. Refresh reads Posilkas, so Posilkas
            // must already be loaded.
            set
            {
                _selectedMagazs = value;
                Refresh();
                RaisePropertyChanged("SelectedMagazs");
            }
        } 

        public Posilka SelectdPosilka
        {
            get { return _selectedPosilka; }
            // Null, as when the list clears its selection, reloads only the shop's goods.
            set
            {
                _selectedPosilka = value;
                RaisePropertyChanged("SelectdPosilka");
                RefreshPosilkaInfo();
                Refresh();
            }
        } 

          private readonly DelegateCommand<Tovar> _subtractCommand;
        /// <summary>
        /// Hides the base delete command, so bindings here use the shop version below.
        /// </summary>
        private readonly DelegateCommand<Tovar> _delCommand;
        private readonly DelegateCommand _accept;
        #region constructor

        public MagazinsViewModel()
        {
            // lets wire up the command
            _subtractCommand = new DelegateCommand<Tovar>(SubtractTovar);
            _delCommand = new DelegateCommand<Tovar>(DelTovar);
            _accept = new DelegateCommand(Accept);
            Magazs = new ObservableCollection<Magaz>(Databases.GetMagazList());
            if (Magazs.Count > 0)
            {
                // The field is set directly because the property setter calls Refresh, and
                // Posilkas is still null at this point.
                _selectedMagazs = Magazs.First();
                _tovarInMagazs = new ObservableCollection<Tovar>(Databases.GetTovarListByMagazId(_selectedMagazs.ID,this));
            }
            Posilkas = new ObservableCollection<Posilka>(Databases.GetPosilks());
            if (Posilkas.Count > 0)
            {
                // Goes through the setter so the parcel info and both lists load. Refresh then
                // needs a selected shop.
                SelectdPosilka = Posilkas.First();
            }
        }



        #endregion


        public DelegateCommand<Tovar> SubtractCommand
        {
            get { return _subtractCommand; }
        }

        private void SubtractTovar(Tovar tovar)
        {
            // Takes away one unit by adding -1 to the stored quantity.
            Databases.AddColTovarById(tovar.ID,-1);
            tovar.ParentMagazVm.Refresh();
        }
        public DelegateCommand<Tovar> DelCommand
        {
            get { return _delCommand; }
        }

        /// <summary>
        /// Обработчик команды удаления
        /// </summary>

        private void DelTovar(Tovar tovar)
        {
            try
            {
                // The shop link is removed first, because deleting goods that are still in a shop
                // fails, as the warehouse delete message states. If the second call fails, the
                // link is already gone.
                Databases.DeleteTovarInMagazinById(tovar.ID);
                Databases.DeleteTovarById(tovar.ID);
                tovar.ParentMagazVm.Refresh();
            }
            catch(Exception e)
            {
                MessageBox.Show("Ошибка оО");
            }

        }

        public DelegateCommand AcceptCommand
        {
            get { return _accept; }
        }

        private void Accept()
        {
            if (SelectdPosilka == null)
                return;
            // The goods are read while the parcel still exists. A parcel with no goods adds no
            // links but is still deleted.
            var listTov = Databases.GetTovarListByPosilkaId(SelectdPosilka.ID);
            foreach(Tovar t in listTov)
            {
                var mt = new MagzinTovar();
                // SelectedMagazs must be non-null here.
                mt.MagazinID = SelectedMagazs.ID;
                mt.TovarID = t.ID;
                Databases.AddMagzinTovar(mt);
            }
            Databases.DeletePosilkaByPosilkaID(SelectdPosilka);
            // The setter reloads the shop's goods and the next parcel's info, if one is left.
            Posilkas = new ObservableCollection<Posilka>(Databases.GetPosilks());
            SelectdPosilka = Posilkas.FirstOrDefault();
        }


        public void Refresh()
        {
            TovarInMagazs = new ObservableCollection<Tovar>(Databases.GetTovarListByMagazId(SelectedMagazs.ID, this));
            RaisePropertyChanged("TovarInMagazs");
            // Loading TovarInPosilka also updates the parcel's shop and driver.
            if(Posilkas.Count>0 && SelectdPosilka != null)
            {
                TovarInPosilka = new ObservableCollection<Tovar>(Databases.GetTovarListByPosilkaId(SelectdPosilka.ID));
                RaisePropertyChanged("TovarInPosilka");
                RefreshPosilkaInfo();
            }
        }

        public void RefreshPosilkaInfo()
        {
            if (SelectdPosilka == null)
                return;
            MagazPosilki = Databases.GetMagazinlByPosilkaId(SelectdPosilka.ID);
            VoditelPosilki = Databases.GetVoditelByPosilkaId(SelectdPosilka.ID);
            
            
        }

        #region notify
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
