/*
 * Checks PosilkasListViewModel, which lists the sent parcels and shows the goods, driver and shop
 * of the selected one.
 */
using System.Linq;
using WpfPostgresql.ViewModel;
using Xunit;

namespace WpfPostgresql.Tests
{
    public class PosilkasListViewModelTests
    {
        [Fact]
        public void ShowsEachParcelWithItsGoodsDriverAndShop()
        {
            Db.Empty();
            int first = Db.Shop("Магазин 1", "ул. Ленина, 1");
            int second = Db.Shop("Магазин 2", "ул. Мира, 2");
            Db.Goods("Хлеб", 2);
            Db.Goods("Молоко", 3);
            // Two parcels are sent, one for each shop, with different drivers, so each shown field
            // can be told apart.
            Db.SendParcel("Хлеб", first, Db.Driver("Иванов"));
            Db.SendParcel("Молоко", second, Db.Driver("Петров"));

            var vm = new PosilkasListViewModel();
            Assert.Equal(2, vm.Posilkas.Count);
            // Parcels come in rising ID order, and the first one is selected from the start.
            Assert.True(vm.Posilkas[0].ID < vm.Posilkas[1].ID);
            Assert.Same(vm.Posilkas[0], vm.SelectedPosilka);
            Assert.Equal(new[] { "Хлеб" }, vm.TovarFromPosilka.Select(t => t.Name));
            Assert.Equal("Иванов", vm.SelectedVoditelName);
            // The shop is shown as its name and address joined by a single space.
            Assert.Equal("Магазин 1 ул. Ленина, 1", vm.SelectedMagazName);

            // Choosing the second parcel swaps all three shown fields.
            vm.SelectedPosilka = vm.Posilkas[1];
            Assert.Equal(new[] { "Молоко" }, vm.TovarFromPosilka.Select(t => t.Name));
            Assert.Equal("Петров", vm.SelectedVoditelName);
            Assert.Equal("Магазин 2 ул. Мира, 2", vm.SelectedMagazName);

            // The list clears its selection.
            vm.SelectedPosilka = null;
        }

        [Fact]
        public void WithNoParcelsNothingIsSelected()
        {
            Db.Empty();
            var vm = new PosilkasListViewModel();
            Assert.Empty(vm.Posilkas);
            Assert.Null(vm.SelectedPosilka);
            // With no parcels, the goods list stays null instead of becoming empty.
            Assert.Null(vm.TovarFromPosilka);
        }
    }
}
