/*
 * Checks PosilkaViewModel, which makes up a parcel from goods that stand in no shop and sends it
 * to a shop with a driver. Goods move between Tovars and the parcel list TovarsTemp, and sending
 * writes the parcel and its links to the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WpfPostgresql.Model;
using WpfPostgresql.ViewModel;
using Xunit;

namespace WpfPostgresql.Tests
{
    public class PosilkaViewModelTests
    {
        [Fact]
        public void MakesUpAndSendsAParcelOfFreeGoods()
        {
            Db.Empty();
            int shop = Db.Shop("Магазин", "Адрес");
            int driver = Db.Driver("Иванов");
            Db.PutInShop(shop, Db.Goods("Соль", 1));
            Db.Goods("Хлеб", 2);
            Db.Goods("Молоко", 3);

            var vm = new PosilkaViewModel();
            var heard = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (sender, e) => heard.Add(e.PropertyName);
            // Salt is missing because it stands in a shop. Of the two free goods, milk comes first
            // and is selected.
            Assert.Equal(new[] { "Молоко", "Хлеб" }, vm.Tovars.Select(t => t.Name));
            var milk = vm.SelectedTovar;
            Assert.Equal("Молоко", milk.Name);

            // Add moves the selected milk into TovarsTemp, takes it out of Tovars and selects
            // bread, the item left.
            vm.AddCommand.Execute(null);
            Assert.Equal(new[] { milk }, vm.TovarsTemp);
            Assert.Equal("Хлеб", vm.SelectedTovar.Name);
            Assert.Equal(new[] { vm.SelectedTovar }, vm.Tovars);
            Assert.Contains("SelectedTovar", heard);

            // Del returns milk from the parcel list to Tovars.
            vm.DelCommand.Execute(milk);
            Assert.Empty(vm.TovarsTemp);
            Assert.Contains(milk, vm.Tovars);

            vm.AddCommand.Execute(null);
            // Send stores a parcel of bread for the only shop and driver, then empties TovarsTemp.
            vm.SendCommand.Execute(null);
            Assert.Empty(vm.TovarsTemp);
            int posilka = Databases.GetPosilkas().Single().ID;
            Assert.Equal(new[] { "Хлеб" }, Databases.GetTovarListByPosilkaId(posilka).Select(t => t.Name));
            Assert.Equal(shop, Databases.GetMagazinByPosilkaId(posilka).ID);
            Assert.Equal(driver, Databases.GetVoditelByPosilkaId(posilka).ID);
        }

        [Fact]
        public void WithoutFreeGoodsTheConstructorThrows()
        {
            Db.Empty();
            int shop = Db.Shop("Магазин", "Адрес");
            Db.Driver("Иванов");
            Db.PutInShop(shop, Db.Goods("Соль", 1));

            // Salt is the only goods and stands in a shop, so no free goods are left and the
            // constructor throws.
            Assert.Throws<InvalidOperationException>(() => new PosilkaViewModel());
        }
    }
}
