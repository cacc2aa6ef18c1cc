/*
 * Backs the shop page, which lists shops, the selected shop's goods, and pending parcels with
 * their goods, shop and driver, all loaded through Databases. Choosing a shop or a parcel reloads
 * the lists that depend on it through Refresh, and choosing a parcel also loads that parcel's shop
 * and driver. The commands take a Tovar and refresh through the view model held in its
 * ParentMagazVm; shop goods are loaded with this passed to Databases. Accept moves a parcel's
 * goods into the selected shop and then drops the parcel.
 */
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
    /// Extends SkladViewModel, so building it first runs the base constructor, which loads the
    /// whole stock into Tovars and sets a blank NewTovar before this constructor loads shops and
    /// parcels.
    /// </summary>
    class MagazinsViewModel : SkladViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<Posilka> _posilkas;
        private ObservableCollection<Tovar> _tovarInMagaz;
        private Voditel _voditelPosilki;
        private Magaz _magazPosilki;
        private Magaz _selectedMagaz;
        private Posilka _selectedPosilka;

        public ObservableCollection<Posilka> Posilkas
        {
            get { return _posilkas; }
            set { _posilkas = value; RaisePropertyChanged("Posilkas"); }
        }
        public ObservableCollection<Magaz> Magazs { get; set; }
        public ObservableCollection<Tovar> TovarInPosilka { get; set; }
        public ObservableCollection<Tovar> TovarInMagaz
        {
            get { return _tovarInMagaz; }
            set { _tovarInMagaz = value; RaisePropertyChanged("TovarInMagaz"); }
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

        public Magaz SelectedMagaz
        {
            get { return _selectedMagaz; }
            set
            {
                // The field is stored before Refresh runs because Refresh reads SelectedMagaz.ID
                // to reload the shop's goods.
                _selectedMagaz = value;
                Refresh();
                RaisePropertyChanged("SelectedMagaz");
            }
        } 

        public Posilka SelectedPosilka
        {
            get { return _selectedPosilka; }
            // Null, as when the list clears its selection, reloads only the shop's goods.
            set
            {
                _selectedPosilka = value;
                RaisePropertyChanged("SelectedPosilka");
                // RefreshPosilkaInfo loads the shop and driver here, and Refresh loads them again
                // when it reloads the parcel's goods.
                RefreshPosilkaInfo();
                Refresh();
            }
        } 

          private readonly DelegateCommand<Tovar> _subtractCommand;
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
                // The backing field is set instead of the property so that the setter's Refresh
                // does not run yet; Posilkas is still null here, and Refresh reads its Count.
                _selectedMagaz = Magazs.First();
                _tovarInMagaz = new ObservableCollection<Tovar>(Databases.GetTovarListByMagazId(_selectedMagaz.ID,this));
            }
            Posilkas = new ObservableCollection<Posilka>(Databases.GetPosilkas());
            if (Posilkas.Count > 0)
            {
                // Going through the setter loads the first parcel's goods, shop and driver; with
                // no parcels, SelectedPosilka stays null and TovarInPosilka is left unset.
                SelectedPosilka = Posilkas.First();
            }
        }



        #endregion


        public DelegateCommand<Tovar> SubtractCommand
        {
            get { return _subtractCommand; }
        }

        private void SubtractTovar(Tovar tovar)
        {
            // Passes -1 as the amount added to the item's count, so a count of 4 becomes 3; the
            // view model stored in the item then reloads its lists.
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
                // The shop link row goes first, because SkladViewModel's handler shows that an
                // item still listed in magzin_tovar cannot be deleted.
                Databases.DeleteTovarInMagazinById(tovar.ID);
                Databases.DeleteTovarById(tovar.ID);
                tovar.ParentMagazVm.Refresh();
            }
            catch(Exception e)
            {
                // Any failure, including one in the first delete, shows this fixed message and
                // skips the refresh, so the lists keep their earlier contents.
                MessageBox.Show("Ошибка оО");
            }

        }

        public DelegateCommand AcceptCommand
        {
            get { return _accept; }
        }

        private void Accept()
        {
            if (SelectedPosilka == null)
                return;
            var listTov = Databases.GetTovarListByPosilkaId(SelectedPosilka.ID);
            // Each goods row of the parcel becomes one MagzinTovar row linking it to the selected
            // shop; a parcel of 3 items makes 3 AddMagzinTovar calls.
            foreach(Tovar t in listTov)
            {
                var mt = new MagzinTovar();
                // SelectedMagaz must be non-null here.
                mt.MagazinID = SelectedMagaz.ID;
                mt.TovarID = t.ID;
                Databases.AddMagzinTovar(mt);
            }
            // The parcel is removed only after all its goods are linked; an exception from a link
            // call stops before this line and leaves the parcel in place.
            Databases.DeletePosilkaByPosilkaID(SelectedPosilka);
            // The setter reloads the shop's goods and the next parcel's info, if one is left.
            Posilkas = new ObservableCollection<Posilka>(Databases.GetPosilkas());
            SelectedPosilka = Posilkas.FirstOrDefault();
        }


        public void Refresh()
        {
            // Passing this lets each loaded item reach this view model again when a command acts
            // on it.
            TovarInMagaz = new ObservableCollection<Tovar>(Databases.GetTovarListByMagazId(SelectedMagaz.ID, this));
            RaisePropertyChanged("TovarInMagaz");
            // Loading TovarInPosilka also updates the parcel's shop and driver.
            if(Posilkas.Count>0 && SelectedPosilka != null)
            {
                TovarInPosilka = new ObservableCollection<Tovar>(Databases.GetTovarListByPosilkaId(SelectedPosilka.ID));
                // TovarInPosilka is a plain auto-property, so the change has to be announced here
                // for bindings to pick up the new collection.
                RaisePropertyChanged("TovarInPosilka");
                RefreshPosilkaInfo();
            }
        }

        public void RefreshPosilkaInfo()
        {
            if (SelectedPosilka == null)
                return;
            // Both lookups use the parcel ID, and each setter notifies bindings.
            MagazPosilki = Databases.GetMagazinByPosilkaId(SelectedPosilka.ID);
            VoditelPosilki = Databases.GetVoditelByPosilkaId(SelectedPosilka.ID);
            
            
        }

        #region notify
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate even if a subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
