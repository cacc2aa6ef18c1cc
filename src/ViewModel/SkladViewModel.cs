/*
 * Backs the warehouse stock list, where Tovars holds all goods from Databases and NewTovar holds
 * the form for a new item. Each command writes through Databases and then reloads the list with
 * GetTovars, called either on this view model or on the one held in the item's ParentVm. Goods are
 * loaded with this passed along.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Npgsql;
using static WpfPostgresql.Model.Databases;
using System.Collections.ObjectModel;
using WpfPostgresql.Model;

namespace WpfPostgresql.ViewModel
{
    class SkladViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<Tovar> _tovars;
        private Tovar _newTovar;

        private readonly DelegateCommand _addCommand;
        private readonly DelegateCommand<Tovar> _delCommand;
        private readonly DelegateCommand<Tovar> _addCol;

        public ObservableCollection<Tovar> Tovars
        {
            get { return _tovars; }
            set { _tovars = value; RaisePropertyChanged("Tovars"); }
        }

        public Tovar NewTovar
        {
            get { return _newTovar; }
            set { _newTovar = value; RaisePropertyChanged("NewTovar"); }
        }

        #region constructor

        public SkladViewModel()
        {
            // lets wire up the command
            _addCommand = new DelegateCommand(AddNewTovar);
            _delCommand = new DelegateCommand<Tovar>(DelTovar);
            _addCol = new DelegateCommand<Tovar>(AddCol);

            // A fresh form starts at count 0 in warehouse 1, and AddNewTovar resets it to these
            // same values.
            NewTovar = new Tovar{N=0,SkladID = 1};
            GetTovars();
        }

        #endregion
        #region method
        public void GetTovars()
        {
            // Replaces the collection rather than clearing it, so the Tovars setter tells bindings
            // about the new list.
            Tovars = new ObservableCollection<Tovar>(Databases.GetTovarList(this));
        }

      
        #endregion


        #region add_command
        public DelegateCommand AddCommand
        {
            get { return _addCommand; }
        }

        /// <summary>
        /// Обработчик команды добавления
        /// </summary>
       
        private void AddNewTovar()
        {
            // The form is reset only after the insert returns, so a failing insert leaves the
            // typed values in place.
            Databases.AddTovar(NewTovar);
            NewTovar = new Tovar { N = 0, SkladID = 1};
            GetTovars();

        }

        #endregion

     
        #region del_command
        public DelegateCommand<Tovar> DelCommand
        {
            get { return _delCommand; }
        }

        /// <summary>
        /// Обработчик команды удаления
        /// </summary>
        
        private void DelTovar(Tovar tovar)
        {
            // Only the item still being in a shop gets this message; any other failure shows its own.
            try{
            Databases.DeleteTovarById(tovar.ID);
            tovar.ParentVm.GetTovars();
            }catch(Exception e)
            {
                // PostgresException carries the table of the failed statement; a failure tied to
                // magzin_tovar means the item is still linked to a shop.
                MessageBox.Show(e is PostgresException p && p.TableName == "magzin_tovar" ? "Удаляемый товар находиться в магазине! (удалите его из магазина) " : e.Message);
            }

        }

        #endregion

        #region addCol_command
        public DelegateCommand<Tovar> AddColCommand
        {
            get { return _addCol; }
        }

        /// <summary>
        /// Обработчик команды добавления
        /// </summary>
        
        private void AddCol(Tovar tovar)
        {
            // Adds the item's AddedN to its stored count, so AddedN 5 on a count of 10 gives 15;
            // MagazinsViewModel makes the same call with -1.
            Databases.AddColTovarById(tovar.ID, tovar.AddedN);
            tovar.ParentVm.GetTovars();

        }

        #endregion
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
