using System.Linq;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Commands;
using WpfPostgresql.Model;
using Npgsql;
using System.Collections.ObjectModel;
using static WpfPostgresql.Model.Databases;
using System.ComponentModel;

namespace WpfPostgresql.ViewModel
{
    /// <summary>
    /// Screen for making up one shipment: goods move from Tovars to TovarsTemp, then Send records
    /// them with the chosen shop and driver.
    /// </summary>
    class PosilkaViewModel: SkladViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<Tovar> _tovarsTemp;
        private Tovar _selectedTovar;
        private Magaz _selectedMagaz;
        private Voditel _selectedVoditel;


        public ObservableCollection<Magaz> Magazins { get; set; }
        public ObservableCollection<Voditel> Voditels { get; set; }
        public ObservableCollection<Tovar> Tovars { get; set; }
        public ObservableCollection<Tovar> TovarsTemp
        {
            get
            {
                return _tovarsTemp;
            }
            set
            {
                _tovarsTemp = value;
                RaisePropertyChanged("TovarsTemp");
            }
        }

        public Tovar SelectedTovar
        {
            get
            {
                return _selectedTovar;
            }
            set
            {
                _selectedTovar = value;
                RaisePropertyChanged("SelectedTovar");
            }
        }

        public Magaz SelectedMagaz
        {
            get
            {
                return _selectedMagaz;
            }
            set
            {
                _selectedMagaz = value;
                RaisePropertyChanged("SelectedMagaz");
            }
        }

        public Voditel SelectedVoditel
        {
             get
            {
                return _selectedVoditel;
            }
            set
            {
                _selectedVoditel = value;
                RaisePropertyChanged("SelectedVoditel");
            }
        }

        #region Конструктор
        public PosilkaViewModel()
        {
            _sendCommand = new DelegateCommand(Send);//создаем команду
            _addCommand = new DelegateCommand(AddNewTovar);//создаем команду
            _delCommand = new DelegateCommand<Tovar>(DelTovar);//создаем команду
            _tovarsTemp = new ObservableCollection<Tovar>(); // новый список для временного хранения товаров

            // Only goods not yet sent to a shop are offered, so a sent item cannot be picked
            // again.
            Tovars = new ObservableCollection<Tovar>(Databases.GetTovarListWithoutAddedInMagaz(this));//выполняем выгрузку непосредственно из класса
            // First() throws on an empty list, so the constructor needs at least one unsent item,
            // one shop and one driver. Fields are set directly, so no change is raised during
            // construction.
            _selectedTovar = Tovars.First();

            Magazins = new ObservableCollection<Magaz>(Databases.GetMagazList());//выполняем выгрузку непосредственно из класса
            _selectedMagaz = Magazins.First();

            Voditels = new ObservableCollection<Voditel>(Databases.GetVoditelList());//выполняем выгрузку непосредственно из класса
            _selectedVoditel = Voditels.First();
        }
        #endregion
        #region Команда отправки посылки
        /// <summary>
        /// Shipping
        /// </summary>
        private DelegateCommand _sendCommand;
        public DelegateCommand SendCommand
        {
            get { return _sendCommand; }
        }

        /// <summary>
        /// The shipment row comes first because its ID links it to every item, the shop and the
        /// driver. With TovarsTemp empty, a shipment is still recorded with shop and driver but no
        /// goods. The sent goods leave the pending list, so a second press does not send them again.
        /// </summary>
        private void Send()
        {
            int posilkaID = Databases.CreateNewPosilka();
            TovarPosilka TP;
            foreach (Tovar tovar in TovarsTemp)
            {
                TP = new TovarPosilka();
                TP.PosilkaID = posilkaID;
                TP.TovarID = tovar.ID;
                Databases.AddTovarPosilka(TP);
            }

            PosilkaMagazin pM = new PosilkaMagazin();
            pM.MagazinID = this.SelectedMagaz.ID;
            pM.PosilkaID = posilkaID;
            Databases.AddPosilkaMagazin(pM);

            PosilkaVoditel pV = new PosilkaVoditel();
            pV.PosilkaID = posilkaID;
            pV.VoditelID = this.SelectedVoditel.ID;
            Databases.AddPosilkaVoditel(pV);
            TovarsTemp.Clear();
        }
        #endregion
        #region Команда удаления из списка назначенных
        /// <summary>
        /// Remove
        /// </summary>
        private DelegateCommand<Tovar> _delCommand;
        public DelegateCommand<Tovar> DelCommand
        {
            get { return _delCommand; }
        }

        /// <summary>
        /// Takes the item out of the pending list and puts it back into Tovars, so it can be
        /// picked again.
        /// </summary>
        private void DelTovar(Tovar tovar)
        {
            if (TovarsTemp.Remove(tovar))
                Tovars.Add(tovar);
        }
        #endregion
        #region Заранее созданные команды
        /// <summary>
        /// Hides the base class event; RaisePropertyChanged here fires this one, and the class names
        /// INotifyPropertyChanged again so that WPF listens to this one, not the base one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region Команда создания
        /// <summary>
        /// Create
        /// </summary>

        private DelegateCommand _addCommand;
        public DelegateCommand AddCommand
        {
            get { return _addCommand; }
        }

        /// <summary>
        /// Moving the item out of Tovars keeps it from being added twice. Selection falls to the
        /// first remaining item, or null once none are left, which the guard then stops.
        /// </summary>
        private void AddNewTovar()
        {
            if (SelectedTovar == null)
            {
                return;
            }
            TovarsTemp.Add(SelectedTovar);
            Tovars.Remove(SelectedTovar);
            if(Tovars.Count > 0)
                SelectedTovar = Tovars.First();
            else
                SelectedTovar = null;
        } 
        #endregion
    }
}
